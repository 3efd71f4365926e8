/*
 * Takes a nullable list of stack items from its parent and gets a JavaScript runtime injected.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Portfolio.Models;
using Portfolio.Shared;

namespace Portfolio.Components;

public partial class SkillCarousel
{
    [Parameter]
    public List<StackItem>? Items { get; set; }

    [Inject]
    IJSRuntime? JSRuntime { get; set; }
}
