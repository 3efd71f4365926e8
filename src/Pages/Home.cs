/*
 * Renders the site's root page by writing a Blazor render tree directly instead of using Razor
 * markup. A MudHidden block adds a style override only on narrower screens. A two-item MudGrid
 * then places a column of text and buttons beside a profile image. Each nested RenderFragment
 * lambda receives its own builder, and every Open call is paired with a Close call in the same
 * lambda, so the tree stays balanced.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Portfolio.Pages
{
    /// <summary>
    /// Because the route is "/", this component is what the router shows for the site's base
    /// address.
    /// </summary>
    [Route("/")]
    public class Home : ComponentBase
    {
        /// <summary>
        /// Sequence numbers are hard-coded literals that increase through the method and never
        /// depend on runtime values. The diffing algorithm matches frames across renders by these
        /// numbers, so a renumbered or reused value would make Blazor rebuild or mismatch nodes.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // With Breakpoint.MdAndUp, MudHidden hides its child content from the md breakpoint
            // upward. The style block below therefore exists only on small screens and disappears
            // on wider ones.
            builder.OpenComponent<MudHidden>(0);
            builder.AddAttribute(1, "Breakpoint", Breakpoint.MdAndUp);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(hidden => {
                // The stylesheet is injected as raw markup. It lets .text-width span the full
                // viewport and turns .button-container into a vertical stack.
                hidden.AddMarkupContent(3, "<style>\r\n        .text-width {\r\n            max-width: 100vw !important;\r\n        }\r\n\r\n        .button-container {\r\n            flex-direction: column;\r\n        }\r\n    </style>");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(4, "\r\n\r\n\r\n\r\n");
            // MudGrid uses a 12-column layout. At md, the items' widths of 7 and 5 add up to 12,
            // so the text and the image share one row. At sm, the widths of 10 and 12 add up to
            // more than 12, so the image wraps below the text.
            builder.OpenComponent<MudGrid>(5);
            builder.AddAttribute(6, "Justify", Justify.Center);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(grid => {
                grid.OpenComponent<MudItem>(8);
                grid.AddAttribute(9, "sm", 10);
                grid.AddAttribute(10, "md", 7);
                grid.AddAttribute(11, "ChildContent", (RenderFragment)(item => {
                    // Bar is rendered with no parameters, above the heading.
                    item.OpenComponent<Components.Bar>(12);
                    item.CloseComponent();
                    item.AddMarkupContent(13, "\r\n        <br>\r\n        ");
                    item.OpenComponent<MudText>(14);
                    item.AddAttribute(15, "Typo", Typo.h2);
                    item.AddAttribute(16, "Style", "font-weight:bold");
                    item.AddAttribute(17, "ChildContent", (RenderFragment)(text => {
                        text.AddMarkupContent(18, "\r\n            im alex morgan, a");
                        text.OpenElement(19, "span");
                        text.AddAttribute(20, "Typo", "Typo.h3");
                        // MudBlazor's Colors.Cyan.Default is a colour string that is joined into
                        // an inline CSS declaration. This tints only the span inside the h2
                        // heading.
                        text.AddAttribute(21, "style", "color:" + MudBlazor.Colors.Cyan.Default);
                        text.AddMarkupContent(22, "\r\n                Software Engineer\r\n            ");
                        text.CloseElement();
                    }));
                    item.CloseComponent();
                    item.AddMarkupContent(23, "\r\n        <br>\r\n        ");
                    item.OpenComponent<MudText>(24);
                    item.AddAttribute(25, "Typo", Typo.body1);
                    item.AddAttribute(26, "ChildContent", (RenderFragment)(text => {
                        text.AddMarkupContent(27, "\r\n            Passionate and dedicated software engineer with a keen eye for detail and a love for problem-solving. Specialized in crafting efficient and innovative solutions. Explore my portfolio to see projects showcasing my skills and commitment to pushing the boundaries in software development. Let's build the future together.\r\n        ");
                    }));
                    item.CloseComponent();
                    item.AddMarkupContent(28, "\r\n        <br>\r\n        ");
                    item.OpenComponent<MudGrid>(29);
                    item.AddAttribute(30, "Justify", Justify.SpaceBetween);
                    item.AddAttribute(31, "ChildContent", (RenderFragment)(buttons => {
                        buttons.OpenComponent<MudItem>(32);
                        // Each button item takes all 12 columns at xs, so the two buttons stack.
                        // At sm and above each takes 5 columns, and Justify.SpaceBetween pushes
                        // the pair to opposite edges with a 2-column gap between them.
                        buttons.AddAttribute(33, "xs", 12);
                        buttons.AddAttribute(34, "sm", 5);
                        buttons.AddAttribute(35, "ChildContent", (RenderFragment)(buttonItem => {
                            buttonItem.OpenComponent<MudButton>(36);
                            buttonItem.AddAttribute(37, "Href", "contact");
                            buttonItem.AddAttribute(38, "Variant", Variant.Filled);
                            buttonItem.AddAttribute(39, "Color", Color.Primary);
                            buttonItem.AddAttribute(40, "Class", "custom-mud-button");
                            // width:100% makes each button fill its grid item, so the button's
                            // size follows the column sizes set above.
                            buttonItem.AddAttribute(41, "Style", "width:100%");
                            buttonItem.AddAttribute(42, "ChildContent", (RenderFragment)(button => {
                                button.AddMarkupContent(43, "\r\n                    Contact me\r\n                ");
                            }));
                            buttonItem.CloseComponent();
                        }));
                        buttons.CloseComponent();
                        buttons.AddMarkupContent(44, "\r\n            ");
                        buttons.OpenComponent<MudItem>(45);
                        buttons.AddAttribute(46, "xs", 12);
                        buttons.AddAttribute(47, "sm", 5);
                        buttons.AddAttribute(48, "ChildContent", (RenderFragment)(buttonItem => {
                            buttonItem.OpenComponent<MudButton>(49);
                            buttonItem.AddAttribute(50, "Href", "projects");
                            buttonItem.AddAttribute(51, "Variant", Variant.Filled);
                            buttonItem.AddAttribute(52, "Color", Color.Transparent);
                            buttonItem.AddAttribute(53, "Class", "custom-mud-button");
                            buttonItem.AddAttribute(54, "Style", "width:100%");
                            buttonItem.AddAttribute(55, "ChildContent", (RenderFragment)(button => {
                                // AddContent writes the label as encoded text, while the other
                                // labels use AddMarkupContent, which inserts raw HTML.
                                button.AddContent(56, " browse Projects");
                            }));
                            buttonItem.CloseComponent();
                        }));
                        buttons.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                grid.AddMarkupContent(57, "\r\n    ");
                grid.OpenComponent<MudItem>(58);
                grid.AddAttribute(59, "sm", 12);
                grid.AddAttribute(60, "md", 5);
                grid.AddAttribute(61, "Class", "d-flex justify-center align-center");
                grid.AddAttribute(62, "ChildContent", (RenderFragment)(item => {
                    // The image path is relative, so the browser resolves it against the page's
                    // base address. An elevation of 0 gives the image no shadow.
                    item.OpenComponent<MudImage>(63);
                    item.AddAttribute(64, "Src", "images/photo.png");
                    item.AddAttribute(65, "Alt", "Profile image");
                    item.AddAttribute(66, "Style", "width:90%");
                    item.AddAttribute(67, "Elevation", 0);
                    item.AddAttribute(68, "Class", "rounded-lg ma-4 reveal");
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
