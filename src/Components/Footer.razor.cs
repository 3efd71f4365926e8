using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Portfolio.Components
{
    public class Footer : ComponentBase
    {
        private const string CopyrightText = "Copyright © 2024 Sam Doe";

        /// <summary>
        /// The parent sets this flag; a new value triggers a re-render that forwards it to both
        /// Logo components.
        /// </summary>
        [Parameter]
        public bool IsDarkMode { get; set; }

        /// <summary>
        /// Sequence numbers are literal constants tied to source position, as Blazor's diffing
        /// expects; nested fragments keep counting upward, so an inserted element needs its own
        /// unused numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "Justify", Justify.Center);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(3);
                grid.AddAttribute(4, "xs", 12);
                grid.AddAttribute(5, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudDivider>(6);
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                // MdAndUp hides this block at md and wider, so it shows only below md, where the
                // 60-high logo and the text stack in one centred column.
                grid.OpenComponent<MudHidden>(8);
                grid.AddAttribute(9, "Breakpoint", Breakpoint.MdAndUp);
                grid.AddAttribute(10, "ChildContent", (RenderFragment)(hidden =>
                {
                    hidden.OpenComponent<MudItem>(11);
                    hidden.AddAttribute(12, "xs", 12);
                    hidden.AddAttribute(13, "Class", "d-flex align-center justify-center flex-column");
                    hidden.AddAttribute(14, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudLink>(15);
                        item.AddAttribute(16, "Href", "");
                        item.AddAttribute(17, "ChildContent", (RenderFragment)(link =>
                        {
                            link.OpenComponent<Logo>(18);
                            link.AddAttribute(19, "Height", 60);
                            link.AddAttribute(20, "IsDarkMode", IsDarkMode);
                            link.CloseComponent();
                        }));
                        item.CloseComponent();

                        item.OpenComponent<MudText>(22);
                        item.AddAttribute(23, "Typo", Typo.body2);
                        item.AddAttribute(24, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(25, CopyrightText)));
                        item.CloseComponent();
                    }));
                    hidden.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudHidden>(27);
                grid.AddAttribute(28, "Breakpoint", Breakpoint.SmAndDown);
                grid.AddAttribute(29, "ChildContent", (RenderFragment)(hidden =>
                {
                    hidden.OpenComponent<MudItem>(30);
                    hidden.AddAttribute(31, "md", 4);
                    hidden.AddAttribute(32, "Class", "d-flex align-center justify-center");
                    hidden.AddAttribute(33, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<Logo>(34);
                        item.AddAttribute(35, "Height", 50);
                        item.AddAttribute(36, "Width", 100);
                        item.AddAttribute(37, "IsDarkMode", IsDarkMode);
                        // Inline !important margins win over class-based margin rules; here they
                        // set zero right margin and a 35px bottom margin for the logo in the wide
                        // variant only.
                        item.AddAttribute(38, "Style", "margin-right:0px !important;margin-bottom:35px !important");
                        item.CloseComponent();

                        item.OpenComponent<MudText>(40);
                        item.AddAttribute(41, "Typo", Typo.body2);
                        item.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(43, CopyrightText)));
                        item.CloseComponent();
                    }));
                    hidden.CloseComponent();
                }));
                grid.CloseComponent();

                // From md up the widths are 4 (logo) + 4 (social) + 4 (links) = 12, which fills
                // one row; below md this item and the links take xs=12 and stack.
                grid.OpenComponent<MudItem>(45);
                grid.AddAttribute(46, "xs", 12);
                grid.AddAttribute(47, "md", 4);
                grid.AddAttribute(48, "Class", "d-flex align-center justify-center gap-4");
                grid.AddAttribute(49, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<SocialMedia>(50);
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(52);
                grid.AddAttribute(53, "xs", 12);
                grid.AddAttribute(54, "md", 4);
                grid.AddAttribute(55, "Class", "d-flex align-center justify-center gap-4");
                grid.AddAttribute(56, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudLink>(57);
                    // Target _blank opens the CV in a new tab; the path is rooted at the site
                    // origin.
                    item.AddAttribute(58, "Href", "/documents/cv.pdf");
                    item.AddAttribute(59, "Target", "_blank");
                    item.AddAttribute(60, "Class", "custom-link");
                    item.AddAttribute(61, "ChildContent", (RenderFragment)(link =>
                    {
                        link.OpenComponent<MudText>(62);
                        link.AddAttribute(63, "Typo", Typo.h6);
                        link.AddAttribute(64, "ChildContent", (RenderFragment)(text => text.AddContent(65, "curriculum vitae")));
                        link.CloseComponent();
                    }));
                    item.CloseComponent();

                    // A plain '|' in larger type separates the two links visually.
                    item.OpenComponent<MudText>(67);
                    item.AddAttribute(68, "Typo", Typo.h5);
                    item.AddAttribute(69, "ChildContent", (RenderFragment)(text => text.AddContent(70, "|")));
                    item.CloseComponent();

                    item.OpenComponent<MudLink>(72);
                    // A relative href with no leading slash resolves against the document base, so
                    // it navigates within the app in the same tab.
                    item.AddAttribute(73, "Href", "contact");
                    item.AddAttribute(74, "Class", "custom-link");
                    item.AddAttribute(75, "ChildContent", (RenderFragment)(link =>
                    {
                        link.OpenComponent<MudText>(76);
                        link.AddAttribute(77, "Typo", Typo.h6);
                        link.AddAttribute(78, "ChildContent", (RenderFragment)(text => text.AddContent(79, "contact")));
                        link.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
