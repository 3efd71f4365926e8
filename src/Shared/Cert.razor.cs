/*
 * Code-behind for a certificate card. The parent supplies every piece of text, the image and the
 * link as parameters. Blazor matches parameters by name, so callers must use the spelling
 * HighlitghtedText exactly as written.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Portfolio.Shared
{
    public partial class Cert: ComponentBase
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        [Parameter]
        public string Image { get; set; } = null!;

        [Parameter]
        public string Link { get; set; } = null!;

        [Parameter]
        public string Title { get; set; } = null!;

        [Parameter]
        public string Info { get; set; } = null!;

        [Parameter]
        public string HighlitghtedText { get; set; } = null!;

        [Parameter]
        public string ButtonText { get; set; } = null!;
    }
}
