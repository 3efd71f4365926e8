/*
 * Code-behind for the main layout; it holds only an injected JavaScript runtime.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Portfolio
{
    public partial class MainLayout
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

    }
}
