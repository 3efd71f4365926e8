using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Portfolio.Pages
{
    /// <summary>
    /// Served at the site root, so this is the page shown when the app loads with no path.
    /// </summary>
    [Route("/")]
    public class Home : ComponentBase
    {
        /// <summary>
        /// Sequence numbers passed to the builder must stay fixed and unique within this method,
        /// since the renderer diffs by them; inserting an element means giving it a new number
        /// rather than renumbering the rest.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // MudHidden with Breakpoint MdAndUp hides its content on medium and larger screens, so
            // this style block only exists in the page below the md breakpoint. That is what
            // stacks the buttons in a column on small screens and lifts the text width cap there.
            __builder.OpenComponent<MudHidden>(0);
            __builder.AddAttribute(1, "Breakpoint", (MudBlazor.Breakpoint)MudBlazor.Breakpoint.MdAndUp);
            __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // The rules target the text-width and button-container classes; they take effect
                // only on elements that carry those class names, and !important is needed to
                // override any max-width set elsewhere.
                __builder2.AddMarkupContent(3, "<style>\r\n        .text-width {\r\n            max-width: 100vw !important;\r\n        }\r\n\r\n        .button-container {\r\n            flex-direction: column;\r\n        }\r\n    </style>");
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(4, "\r\n\r\n\r\n\r\n");
            __builder.OpenComponent<MudGrid>(5);
            __builder.AddAttribute(6, "Justify", (MudBlazor.Justify)MudBlazor.Justify.Center);
            __builder.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<MudItem>(8);
                // Below md the text column takes 10 of 12 grid columns and the photo column takes
                // all 12, so the photo wraps to its own row; from md up they share one row as 7 +
                // 5 = 12.
                __builder2.AddAttribute(9, "sm", 10);
                __builder2.AddAttribute(10, "md", 7);
                __builder2.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Components.Bar>(12);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(13, "\r\n        <br>\r\n        ");
                    __builder3.OpenComponent<MudText>(14);
                    __builder3.AddAttribute(15, "Typo", (MudBlazor.Typo)MudBlazor.Typo.h2);
                    __builder3.AddAttribute(16, "Style", "font-weight:bold");
                    __builder3.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddMarkupContent(18, "\r\n            im alex morgan, a");
                        __builder4.OpenElement(19, "span");
                        // A Typo attribute on a plain span is emitted as an ordinary HTML
                        // attribute and has no MudBlazor effect; only the inline color style
                        // changes how the role text looks.
                        __builder4.AddAttribute(20, "Typo", "Typo.h3");
                        __builder4.AddAttribute(21, "style", "color:" + MudBlazor.Colors.Cyan.Default);
                        __builder4.AddMarkupContent(22, "\r\n                Software Engineer\r\n            ");
                        __builder4.CloseElement();
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(23, "\r\n        <br>\r\n        ");
                    __builder3.OpenComponent<MudText>(24);
                    __builder3.AddAttribute(25, "Typo", (MudBlazor.Typo)MudBlazor.Typo.body1);
                    __builder3.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.AddMarkupContent(27, "\r\n            Passionate and dedicated software engineer with a keen eye for detail and a love for problem-solving. Specialized in crafting efficient and innovative solutions. Explore my portfolio to see projects showcasing my skills and commitment to pushing the boundaries in software development. Let's build the future together.\r\n        ");
                    }));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(28, "\r\n        <br>\r\n        ");
                    __builder3.OpenComponent<MudGrid>(29);
                    __builder3.AddAttribute(30, "Justify", (MudBlazor.Justify)MudBlazor.Justify.SpaceBetween);
                    __builder3.AddAttribute(31, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<MudItem>(32);
                        // Each button item is full width on extra-small screens and 5 of 12
                        // columns from sm up, leaving the gap that SpaceBetween pushes between the
                        // two buttons.
                        __builder4.AddAttribute(33, "xs", 12);
                        __builder4.AddAttribute(34, "sm", 5);
                        __builder4.AddAttribute(35, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<MudButton>(36);
                            // Relative Href, so the link resolves against the app's base path
                            // rather than the domain root.
                            __builder5.AddAttribute(37, "Href", "contact");
                            __builder5.AddAttribute(38, "Variant", (MudBlazor.Variant)MudBlazor.Variant.Filled);
                            __builder5.AddAttribute(39, "Color", (MudBlazor.Color)MudBlazor.Color.Primary);
                            __builder5.AddAttribute(40, "Class", "custom-mud-button");
                            // Width 100% makes each button fill its grid item, so both buttons
                            // match in size in either layout.
                            __builder5.AddAttribute(41, "Style", "width:100%");
                            __builder5.AddAttribute(42, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.AddMarkupContent(43, "\r\n                    Contact me\r\n                ");
                            }));
                            __builder5.CloseComponent();
                        }));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(44, "\r\n            ");
                        __builder4.OpenComponent<MudItem>(45);
                        __builder4.AddAttribute(46, "xs", 12);
                        __builder4.AddAttribute(47, "sm", 5);
                        __builder4.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<MudButton>(49);
                            __builder5.AddAttribute(50, "Href", "projects");
                            __builder5.AddAttribute(51, "Variant", (MudBlazor.Variant)MudBlazor.Variant.Filled);
                            __builder5.AddAttribute(52, "Color", (MudBlazor.Color)MudBlazor.Color.Transparent);
                            __builder5.AddAttribute(53, "Class", "custom-mud-button");
                            __builder5.AddAttribute(54, "Style", "width:100%");
                            __builder5.AddAttribute(55, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.AddContent(56, " browse Projects");
                            }));
                            __builder5.CloseComponent();
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(57, "\r\n    ");
                __builder2.OpenComponent<MudItem>(58);
                __builder2.AddAttribute(59, "sm", 12);
                __builder2.AddAttribute(60, "md", 5);
                // Flex centering keeps the photo in the middle of its column both when it sits
                // beside the text and when it wraps below it.
                __builder2.AddAttribute(61, "Class", "d-flex justify-center align-center");
                __builder2.AddAttribute(62, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<MudImage>(63);
                    __builder3.AddAttribute(64, "Src", "images/photo.png");
                    __builder3.AddAttribute(65, "Alt", "Profile image");
                    // 90% width with the ma-4 margin keeps the image inside its column without
                    // overflowing.
                    __builder3.AddAttribute(66, "Style", "width:90%");
                    __builder3.AddAttribute(67, "Elevation", 0);
                    __builder3.AddAttribute(68, "Class", "rounded-lg ma-4 reveal");
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
