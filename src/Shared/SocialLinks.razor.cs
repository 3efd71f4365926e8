/*
 * Code-behind for the social links component; it holds only an injected JavaScript runtime.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Portfolio.Shared
{
    public partial class SocialLinks: ComponentBase
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;
    }
}
