/*
 * Code-behind for a card that shows an image, a title and some text, all passed in by the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Portfolio.Shared
{
    public partial class SkillCard: ComponentBase
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        [Parameter]
        public string Image { get; set; } = null!;

        [Parameter]
        public string Title { get; set; } = null!;

        [Parameter]
        public string Info { get; set; } = null!;
    }
}
