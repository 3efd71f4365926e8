/*
 * Renders a portfolio page with an education section and a certificates section, and switches its
 * timeline layout by screen width. BuildRenderTree builds, in order, a header grid, a three-entry
 * timeline, a second header grid, and a carousel of four certificate images. The timeline's layout
 * comes from _position. OnInitializedAsync sets _position once from the window width, which
 * GetWidth reads through JavaScript interop. After the first render, a breakpoint subscription
 * keeps _position in step with later resizes and triggers re-renders. DisposeAsync releases that
 * subscription using the id stored when it was created.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Services;
using Portfolio.Models;

namespace Portfolio.Pages
{
    /// <summary>
    /// Maps the /program path to this component. All of its UI comes from BuildRenderTree rather
    /// than markup, and IAsyncDisposable lets the breakpoint subscription be released when the page
    /// goes away.
    /// </summary>
    [Route("/program")]
    public class Program : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Source of breakpoint-change notifications; subscribed to once in OnAfterRenderAsync and
        /// unsubscribed in DisposeAsync.
        /// </summary>
        [Inject] MudBlazor.Services.IBreakpointService BreakpointListener { get; set; }
        /// <summary>
        /// Used only by GetWidth to read the browser window size.
        /// </summary>
        [Inject] Microsoft.JSInterop.IJSRuntime JsRuntime { get; set; }
        /// <summary>
        /// Read by the timeline on every render and written by OnInitializedAsync and the
        /// breakpoint callback. It stays Alternate until the width is known; Start is chosen for
        /// narrow screens.
        /// </summary>
        private TimelinePosition _position = TimelinePosition.Alternate;
        /// <summary>
        /// Holds the id returned by Subscribe, the only handle DisposeAsync has for ending that
        /// subscription.
        /// </summary>
        private Guid _subscriptionId;
        /// <summary>
        /// Shared by every carousel slide, so changing it changes the transition of all four at
        /// once.
        /// </summary>
        Transition transition = Transition.Slide;
        /// <summary>
        /// Passed to each slide's MudImage, so all certificate images use the same fit inside their
        /// 400x200 box.
        /// </summary>
        ObjectFit ImageFit = ObjectFit.Contain;

        /// <summary>
        /// Every Open/Add call passes a literal sequence number that identifies its position in
        /// this method. Blazor's diff compares these numbers between renders to match old and new
        /// frames. They must stay constant per call site, never be computed, and keep increasing
        /// down the method, so new calls need fresh unique numbers rather than renumbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // First header block: a centered grid holding the Bar component, the section title and
            // a short introduction.
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "Justify", Justify.Center);
            // Child content is a RenderFragment lambda that runs when the child component renders.
            // Nested calls must use the lambda's own builder parameter (grid, item, text), not the
            // outer builder.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(3);
                // xs 12 makes this item span the full 12-column row, and the flex classes center
                // the Bar inside it.
                grid.AddAttribute(4, "xs", 12);
                grid.AddAttribute(5, "Class", "d-flex justify-center");
                grid.AddAttribute(6, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<Portfolio.Components.Bar>(7);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                // Whitespace kept as markup between sibling items; it has no layout effect beyond
                // inline spacing.
                grid.AddMarkupContent(8, "  \r\n    ");
                grid.OpenComponent<MudItem>(9);
                grid.AddAttribute(10, "xs", 12);
                grid.AddAttribute(11, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(12);
                    item.AddAttribute(13, "Typo", Typo.h3);
                    item.AddAttribute(14, "Align", Align.Center);
                    item.AddAttribute(15, "ChildContent", (RenderFragment)(text => text.AddContent(16, "my educationnal background")));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                grid.AddMarkupContent(17, "\r\n    ");
                grid.OpenComponent<MudItem>(18);
                grid.AddAttribute(19, "xs", 12);
                // Full width on the smallest screens, narrowing to 7 of 12 columns from the sm
                // breakpoint up; the grid's Justify.Center keeps it centered.
                grid.AddAttribute(20, "sm", 7);
                grid.AddAttribute(21, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(22);
                    item.AddAttribute(23, "Typo", Typo.body1);
                    item.AddAttribute(24, "Align", Align.Center);
                    item.AddAttribute(25, "ChildContent", (RenderFragment)(text => text.AddContent(26, "I hold an engineering degree, highlighting my commitment to academic excellence in computer engineering.")));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
            // Raw HTML inserted as is, so the three br tags add vertical space between the header
            // grid and the timeline.
            builder.AddMarkupContent(27, "\r\n<br>\r\n<br>\r\n<br>\r\n");

            // The timeline takes its layout from _position at render time. A change to _position
            // only shows up after a re-render, such as the one the breakpoint callback requests.
            builder.OpenComponent<MudTimeline>(28);
            builder.AddAttribute(29, "TimelinePosition", _position);
            // Passes false for the timeline's Modifiers parameter.
            builder.AddAttribute(30, "Modifiers", false);
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(timeline =>
            {
                // Each timeline entry pairs an ItemOpposite fragment with the year and an
                // ItemContent fragment with a card. The dot, the year and the card title share one
                // color (Info here), so changing an entry's color means changing all three.
                timeline.OpenComponent<MudTimelineItem>(32);
                timeline.AddAttribute(33, "Color", Color.Info);
                timeline.AddAttribute(34, "Size", Size.Small);
                timeline.AddAttribute(35, "ItemOpposite", (RenderFragment)(opposite =>
                {
                    opposite.OpenComponent<MudText>(36);
                    opposite.AddAttribute(37, "Color", Color.Info);
                    opposite.AddAttribute(38, "Typo", Typo.h5);
                    opposite.AddAttribute(39, "ChildContent", (RenderFragment)(text => text.AddContent(40, "2023")));
                    opposite.CloseComponent();
                }));
                timeline.AddAttribute(41, "ItemContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudCard>(42);
                    content.AddAttribute(43, "Outlined", true);
                    // Elevation 25 and Outlined are repeated on each of the three cards; keep them
                    // in step to give the entries a matching look.
                    content.AddAttribute(44, "Elevation", 25);
                    content.AddAttribute(45, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(46);
                        card.AddAttribute(47, "ChildContent", (RenderFragment)(cardContent =>
                        {
                            cardContent.OpenComponent<MudText>(48);
                            cardContent.AddAttribute(49, "Color", Color.Info);
                            cardContent.AddAttribute(50, "Typo", Typo.h6);
                            cardContent.AddAttribute(51, "GutterBottom", true);
                            cardContent.AddAttribute(52, "ChildContent", (RenderFragment)(text => text.AddContent(53, "ENGINEERING CYCLE IN COMPUTER NETWORKS AND INFORMATION SYSTEMS (IRISI)")));
                            cardContent.CloseComponent();
                            cardContent.AddMarkupContent(54, "\r\n                    ");
                            cardContent.OpenComponent<MudText>(55);
                            // AddMarkupContent inserts the string as HTML without encoding, unlike
                            // AddContent, so any tags in it are rendered rather than shown as
                            // text.
                            cardContent.AddAttribute(56, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(57, "Construction of the town of Pripyat, one of 9 “atom towns” begins, to be inhabited by future employees of the nuclear power plants.")));
                            cardContent.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    content.CloseComponent();
                }));
                timeline.CloseComponent();
                timeline.AddMarkupContent(58, "\r\n    ");

                // Second entry, colored Success; its description uses AddContent, so the text is
                // HTML-encoded.
                timeline.OpenComponent<MudTimelineItem>(59);
                timeline.AddAttribute(60, "Color", Color.Success);
                timeline.AddAttribute(61, "Size", Size.Small);
                timeline.AddAttribute(62, "ItemOpposite", (RenderFragment)(opposite =>
                {
                    opposite.OpenComponent<MudText>(63);
                    opposite.AddAttribute(64, "Color", Color.Success);
                    opposite.AddAttribute(65, "Typo", Typo.h5);
                    opposite.AddAttribute(66, "ChildContent", (RenderFragment)(text => text.AddContent(67, "2020")));
                    opposite.CloseComponent();
                }));
                timeline.AddAttribute(68, "ItemContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudCard>(69);
                    content.AddAttribute(70, "Outlined", true);
                    content.AddAttribute(71, "Elevation", 25);
                    content.AddAttribute(72, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(73);
                        card.AddAttribute(74, "ChildContent", (RenderFragment)(cardContent =>
                        {
                            cardContent.OpenComponent<MudText>(75);
                            cardContent.AddAttribute(76, "Color", Color.Success);
                            cardContent.AddAttribute(77, "Typo", Typo.h6);
                            cardContent.AddAttribute(78, "GutterBottom", true);
                            cardContent.AddAttribute(79, "ChildContent", (RenderFragment)(text => text.AddContent(80, "DEUST")));
                            cardContent.CloseComponent();
                            cardContent.AddMarkupContent(81, "\r\n                    ");
                            cardContent.OpenComponent<MudText>(82);
                            cardContent.AddAttribute(83, "ChildContent", (RenderFragment)(text => text.AddContent(84, "Holder of a DEUST degree in 2020 after two years of education in the MIPC program at FST Marrakech.")));
                            cardContent.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    content.CloseComponent();
                }));
                timeline.CloseComponent();
                timeline.AddMarkupContent(85, "\r\n    ");

                // Third entry, colored Error; the three entries appear in the order written here:
                // 2023, 2020, 2018.
                timeline.OpenComponent<MudTimelineItem>(86);
                timeline.AddAttribute(87, "Color", Color.Error);
                timeline.AddAttribute(88, "Size", Size.Small);
                timeline.AddAttribute(89, "ItemOpposite", (RenderFragment)(opposite =>
                {
                    opposite.OpenComponent<MudText>(90);
                    opposite.AddAttribute(91, "Color", Color.Error);
                    opposite.AddAttribute(92, "Typo", Typo.h5);
                    opposite.AddAttribute(93, "ChildContent", (RenderFragment)(text => text.AddContent(94, "2018")));
                    opposite.CloseComponent();
                }));
                timeline.AddAttribute(95, "ItemContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudCard>(96);
                    content.AddAttribute(97, "Outlined", true);
                    content.AddAttribute(98, "Elevation", 25);
                    content.AddAttribute(99, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenComponent<MudCardContent>(100);
                        card.AddAttribute(101, "ChildContent", (RenderFragment)(cardContent =>
                        {
                            cardContent.OpenComponent<MudText>(102);
                            cardContent.AddAttribute(103, "Color", Color.Error);
                            cardContent.AddAttribute(104, "Typo", Typo.h6);
                            cardContent.AddAttribute(105, "GutterBottom", true);
                            cardContent.AddAttribute(106, "ChildContent", (RenderFragment)(text => text.AddContent(107, "BACHELOR'S DEGREE")));
                            cardContent.CloseComponent();
                            cardContent.AddMarkupContent(108, "\r\n                    ");
                            cardContent.OpenComponent<MudText>(109);
                            // Because this is markup content, the br tag inside the string renders
                            // as a line break between its two sentences.
                            cardContent.AddAttribute(110, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(111, "Pripyat officially proclaimed as a city.<br>Holder of a BACCALAUREATE degree in 2018 after three years of education in the science of physics branch at RAHAL FAROQ High School - ATTOUIA - EL KELAA DES SRAGHNA.")));
                            cardContent.CloseComponent();
                        }));
                        card.CloseComponent();
                    }));
                    content.CloseComponent();
                }));
                timeline.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(112, "\r\n<br>\r\n<br>\r\n<br>\r\n");

            // Second header block with the same layout as the first (Bar, h3 title, body text at
            // sm 7), introducing the certificates carousel below it.
            builder.OpenComponent<MudGrid>(113);
            builder.AddAttribute(114, "Justify", Justify.Center);
            builder.AddAttribute(115, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(116);
                grid.AddAttribute(117, "xs", 12);
                grid.AddAttribute(118, "Class", "d-flex justify-center");
                grid.AddAttribute(119, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<Portfolio.Components.Bar>(120);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                grid.AddMarkupContent(121, "\r\n    ");
                grid.OpenComponent<MudItem>(122);
                grid.AddAttribute(123, "xs", 12);
                grid.AddAttribute(124, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(125);
                    item.AddAttribute(126, "Typo", Typo.h3);
                    item.AddAttribute(127, "Align", Align.Center);
                    item.AddAttribute(128, "ChildContent", (RenderFragment)(text => text.AddContent(129, "certificates")));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
                grid.AddMarkupContent(130, "\r\n    ");
                grid.OpenComponent<MudItem>(131);
                grid.AddAttribute(132, "xs", 12);
                grid.AddAttribute(133, "sm", 7);
                grid.AddAttribute(134, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(135);
                    item.AddAttribute(136, "Typo", Typo.body1);
                    item.AddAttribute(137, "Align", Align.Center);
                    item.AddAttribute(138, "ChildContent", (RenderFragment)(text => text.AddContent(139, "I have earned relevant certificates, showcasing my commitment to continuous learning and expertise in the field.")));
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
            // A single newline as markup between the certificates header grid and the carousel.
            builder.AddMarkupContent(140, "\r\n");

            // object is only the carousel's item type argument. Slides come from child content,
            // not from bound items. The carousel is 400px high, shows arrows and bullets, and
            // advances on its own every 5 seconds.
            builder.OpenComponent<MudCarousel<object>>(141);
            builder.AddAttribute(142, "Class", "mud-width-full");
            builder.AddAttribute(143, "Style", "height:400px;");
            builder.AddAttribute(144, "AutoCycleTime", TimeSpan.FromSeconds(5));
            builder.AddAttribute(145, "ShowArrows", true);
            builder.AddAttribute(146, "ShowBullets", true);
            builder.AddAttribute(147, "AutoCycle", true);
            builder.AddAttribute(148, "ChildContent", (RenderFragment)(carousel =>
            {
                // Builds exactly four slides, for i = 1 to 4, which load cert1.jpg through
                // cert4.jpg. Adding a certificate means raising the bound and supplying a matching
                // file.
                for (int i = 1; i <= 4; i++)
                {
                    // The slide lambda runs later, when the carousel item renders, after the loop
                    // has finished. Capturing i directly would give every slide its final value,
                    // 5, so all would request cert5.jpg. The per-iteration copy keeps 1, 2, 3, 4.
                    int currentItem = i;
                    // Reusing the same sequence numbers on each pass is expected, because they
                    // mark the source position rather than the individual slide.
                    carousel.OpenComponent<MudCarouselItem>(149);
                    carousel.AddAttribute(150, "Transition", transition);
                    carousel.AddAttribute(151, "Color", Color.Transparent);
                    carousel.AddAttribute(152, "ChildContent", (RenderFragment)(slide =>
                    {
                        // A flex div filling the full slide height, so the 400x200 image sits
                        // centered horizontally and vertically within the 400px carousel.
                        slide.OpenElement(153, "div");
                        slide.AddAttribute(154, "class", "d-flex justify-center align-center");
                        slide.AddAttribute(155, "style", "height:100%");
                        slide.OpenComponent<MudImage>(156);
                        slide.AddAttribute(157, "ObjectFit", ImageFit);
                        slide.AddAttribute(158, "Height", 200);
                        slide.AddAttribute(159, "Width", 400);
                        // A relative URL built from currentItem; for currentItem = 3 it becomes
                        // ./images/certificates/cert3.jpg.
                        slide.AddAttribute(160, "Src", $"./images/certificates/cert{currentItem}.jpg");
                        slide.CloseComponent();
                        slide.CloseElement();
                    }));
                    carousel.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Chooses the starting timeline layout from the window width read by GetWidth. For
        /// example, a width of 412 is below 600, so _position becomes Start, while 1024 leaves the
        /// default Alternate. This runs once; later changes come only from the breakpoint callback.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            if(await GetWidth() < 600)
            {
                _position = TimelinePosition.Start;
            }
        }
        /// <summary>
        /// Subscribes only when firstRender is true. Subscribing on every render would add a new
        /// callback each time and overwrite _subscriptionId, leaving earlier subscriptions without
        /// a stored id.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                _subscriptionId = (await BreakpointListener.Subscribe(breakpoint =>
                {
                    // Only the Xs breakpoint selects Start; every other breakpoint switches back
                    // to Alternate, undoing the width-based choice made at initialization.
                    if (breakpoint == Breakpoint.Xs)
                    {
                        _position = TimelinePosition.Start;
                    }
                    else
                    {
                        _position = TimelinePosition.Alternate;
                    }
                    // The callback may run outside the renderer's synchronization context, so
                    // StateHasChanged is sent through InvokeAsync instead of being called
                    // directly.
                    InvokeAsync(StateHasChanged);
                })).SubscriptionId;
                // Requests one more render after the subscription is in place, so the timeline
                // reflects whatever _position holds at that moment.
                StateHasChanged();
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        public async ValueTask DisposeAsync()
        {
            // Ends the subscription created in OnAfterRenderAsync, using the id that call stored.
            await BreakpointListener.Unsubscribe(_subscriptionId);
        }
        /// <summary>
        /// Calls the JavaScript function getWindowDimensions, deserializes its result into
        /// WindowDimension, and returns only Width. OnInitializedAsync compares that value with
        /// 600.
        /// </summary>
        private async Task<int> GetWidth()
        {
            var dimension = await JsRuntime.InvokeAsync<WindowDimension>("getWindowDimensions");
            return dimension.Width;
        }
    }
}
