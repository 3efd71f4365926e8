/*
 * Renders the projects page: a heading and intro text, then a grid of project cards built from
 * JSON fetched at start-up. OnInitializedAsync downloads data/projectsdata.json from the app's
 * base address and stores the result in _projects. Until then _projects is null and a progress
 * spinner stands in for the cards. After the async initialisation completes, ComponentBase renders
 * again, and BuildProjectList then walks the projects and calls BuildProjectCard once for each.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using MyPortfolio.ViewModels;
using Portfolio.Components;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace Portfolio.Pages
{
    [Route("/projects")]

    public class Projects : ComponentBase
    {
        /// <summary>
        /// This block is emitted as raw markup at the top of every render; it defines
        /// without-shadow for the tech tags and no-scroll, which hides the scrollbar across browser
        /// engines while the tag row stays scrollable.
        /// </summary>
        private const string PageStyle = @"<style>
    .without-shadow {
        box-shadow: none !important;
    }

    .no-scroll {
        scrollbar-width: thin; 
        -ms-overflow-style: none; 
        scrollbar-width: none; 
    
    }
    .no-scroll::-webkit-scrollbar {
        width: 0 !important; 
        height: 0 !important;
            display: none;
    }
</style>
";

        [Inject]
        NavigationManager navigationManager { get; set; }

        [Inject]
        HttpClient httpClient { get; set; }
        /// <summary>
        /// This stays null until OnInitializedAsync assigns it; null selects the spinner branch in
        /// BuildProjectList, so no render reads Projects before the data exists.
        /// </summary>
        ProjectsVM _projects;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, PageStyle);
            builder.OpenComponent<MudGrid>(1);
            builder.AddAttribute(2, "Justify", Justify.Center);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(4);
                grid.AddAttribute(5, "xs", 12);
                grid.AddAttribute(6, "Class", "d-flex justify-center");
                grid.AddAttribute(7, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<Bar>(8);
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(10);
                grid.AddAttribute(11, "xs", 12);
                grid.AddAttribute(12, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(13);
                    item.AddAttribute(14, "Typo", Typo.h2);
                    item.AddAttribute(15, "Align", Align.Center);
                    item.AddAttribute(16, "ChildContent", (RenderFragment)(text => text.AddContent(17, "my projects")));
                    item.CloseComponent();
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(19);
                grid.AddAttribute(20, "xs", 12);
                grid.AddAttribute(21, "sm", 10);
                grid.AddAttribute(22, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudText>(23);
                    item.AddAttribute(24, "Typo", Typo.body1);
                    item.AddAttribute(25, "Align", Align.Center);
                    item.AddAttribute(26, "ChildContent", (RenderFragment)(text => text.AddContent(27, "Discover a showcase of my diverse projects, each embodying my commitment to innovation and skillful execution. From web development to mobile applications, these creations reflect my passion for turning ideas into tangible solutions.")));
                    item.CloseComponent();
                    // The line break adds space between the intro text and the project grid.
                    item.AddMarkupContent(28, "\r\n        <br>");
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(30);
                grid.AddAttribute(31, "xs", 12);
                grid.AddAttribute(32, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudGrid>(33);
                    item.AddAttribute(34, "Justify", Justify.Center);
                    // The method group converts to a RenderFragment, so BuildProjectList runs
                    // whenever this inner grid renders and reads _projects at that moment.
                    item.AddAttribute(35, "ChildContent", (RenderFragment)BuildProjectList);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Chooses between the card list and a spinner, depending on whether the data has loaded.
        /// </summary>
        private void BuildProjectList(RenderTreeBuilder list)
        {
            if (_projects != null)
            {
                // Every iteration reuses sequence numbers 36 to 44, which Blazor allows inside a
                // loop; with no @key, earlier cards are matched position by position.
                foreach (ProjectVM project in _projects.Projects)
                {
                    list.OpenComponent<MudItem>(36);
                    list.AddAttribute(37, "xs", 12);
                    // With xs=12 and sm=6, extra-small screens show one card per row, and sm and
                    // up show two per row.
                    list.AddAttribute(38, "sm", 6);
                    list.AddAttribute(39, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudPaper>(40);
                        item.AddAttribute(41, "Class", "pa-4");
                        item.AddAttribute(42, "ChildContent", (RenderFragment)(paper =>
                        {
                            paper.OpenComponent<MudGrid>(43);
                            // The lambda captures the foreach variable, and C# makes a fresh one
                            // for each iteration, so every card's fragment renders its own project
                            // even though it runs after the loop has moved on.
                            paper.AddAttribute(44, "ChildContent", (RenderFragment)(card => BuildProjectCard(card, project)));
                            paper.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    list.CloseComponent();
                }
            }
            else
            {
                // Numbers 96 to 102 lie above the card range, so the spinner and the cards never
                // share sequence numbers.
                list.OpenComponent<MudItem>(96);
                list.AddAttribute(97, "xs", 12);
                list.AddAttribute(98, "Class", "d-flex justify-center");
                list.AddAttribute(99, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudProgressCircular>(100);
                    item.AddAttribute(101, "Color", Color.Primary);
                    item.AddAttribute(102, "Indeterminate", true);
                    item.CloseComponent();
                }));
                list.CloseComponent();
            }
        }

        /// <summary>
        /// The method is static because it depends only on the project passed in. From sm up it
        /// splits the row 4/8, with the image left and the title right, and puts the description
        /// and tag row below at full width; below sm all four items stack.
        /// </summary>
        private static void BuildProjectCard(RenderTreeBuilder card, ProjectVM project)
        {
            card.OpenComponent<MudItem>(45);
            card.AddAttribute(46, "xs", 12);
            card.AddAttribute(47, "sm", 4);
            card.AddAttribute(48, "Class", "d-flex justify-center");
            card.AddAttribute(49, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudImage>(50);
                // The image path is built from the project's Image name: for example, Image
                // "blazor" gives ./images/techs/blazor.png.
                item.AddAttribute(51, "Src", "./images/techs/" + project.Image + ".png");
                item.AddAttribute(52, "Width", 80);
                item.CloseComponent();
            }));
            card.CloseComponent();

            card.OpenComponent<MudItem>(54);
            card.AddAttribute(55, "xs", 12);
            card.AddAttribute(56, "sm", 8);
            card.AddAttribute(57, "Class", "d-flex justify-center align-center gap-1");
            card.AddAttribute(58, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudIcon>(59);
                item.AddAttribute(60, "Icon", Icons.Material.Filled.Book);
                item.AddAttribute(61, "Size", Size.Medium);
                item.CloseComponent();

                item.OpenComponent<MudLink>(63);
                // The title links to project.Link and opens it in a new tab.
                item.AddAttribute(64, "Href", project.Link);
                item.AddAttribute(65, "Target", "_blank");
                item.AddAttribute(66, "Class", "custom-link");
                item.AddAttribute(67, "ChildContent", (RenderFragment)(link =>
                {
                    link.OpenComponent<MudText>(68);
                    link.AddAttribute(69, "Typo", Typo.subtitle1);
                    link.AddAttribute(70, "Color", Color.Primary);
                    link.AddAttribute(71, "ChildContent", (RenderFragment)(text => text.AddContent(72, project.Name)));
                    link.CloseComponent();
                }));
                item.CloseComponent();
            }));
            card.CloseComponent();

            card.OpenComponent<MudItem>(74);
            card.AddAttribute(75, "xs", 12);
            card.AddAttribute(76, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudText>(77);
                item.AddAttribute(78, "Typo", Typo.body1);
                item.AddAttribute(79, "ChildContent", (RenderFragment)(text => text.AddContent(80, project.Description)));
                item.CloseComponent();
            }));
            card.CloseComponent();

            card.OpenComponent<MudItem>(82);
            card.AddAttribute(83, "xs", 12);
            card.AddAttribute(84, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<MudStack>(85);
                item.AddAttribute(86, "Row", true);
                // overflow-x-scroll lets a long tag row scroll sideways, and no-scroll from
                // PageStyle hides its bar.
                item.AddAttribute(87, "Class", "overflow-x-scroll no-scroll");
                item.AddAttribute(88, "ChildContent", (RenderFragment)(stack =>
                {
                    // Techs must not be null, since foreach over null throws; an empty list leaves
                    // an empty row.
                    foreach (string tech in project.Techs)
                    {
                        stack.OpenComponent<MudText>(89);
                        stack.AddAttribute(90, "Typo", Typo.body2);
                        stack.AddAttribute(91, "Align", Align.Center);
                        stack.AddAttribute(92, "Color", Color.Success);
                        stack.AddAttribute(93, "Class", "pa-3 without-shadow");
                        stack.AddAttribute(94, "ChildContent", (RenderFragment)(text => text.AddContent(95, tech)));
                        stack.CloseComponent();
                    }
                }));
                item.CloseComponent();
            }));
            card.CloseComponent();
        }

        /// <summary>
        /// This runs once, at first initialisation. GetStringAsync throws on a non-success status
        /// and Deserialize throws JsonException on malformed JSON; either exception leaves this
        /// method without assigning _projects.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // BaseUri ends in a slash, so appending the relative path addresses the data file
            // under the app's base path rather than the current page.
            var response = await httpClient.GetStringAsync(navigationManager.BaseUri + "data/projectsdata.json");
            // Case-insensitive matching lets lower-case JSON keys such as name fill the Name
            // property; a JSON literal null yields null, and the spinner keeps showing.
            _projects = JsonSerializer.Deserialize<ProjectsVM>(response, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }
    }
}
