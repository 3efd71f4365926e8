/*
 * Chooses the about page's timeline layout from the browser width. A width read through JS interop
 * sets the starting layout, then after the first render a breakpoint subscription switches between
 * End and Alternate and asks for a re-render. The subscription id is kept so that disposal can
 * unsubscribe.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Portfolio.Models;
using MudBlazor;
using MudBlazor.Services;

namespace Portfolio.Pages;

[Route("/about")]
public partial class About : IAsyncDisposable
{
    private TimelinePosition _position;

    private Guid _subscriptionId;

    protected override async Task OnInitializedAsync()
    {
        int width = await GetWidth();
        // A width of 800 leaves _position at its enum default until the breakpoint callback
        // assigns it.
        if (width < 600 || width > 960)
        {
            _position = TimelinePosition.End;
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            _subscriptionId = (await BreakpointListener.Subscribe((breakpoint) =>
            {
                switch (breakpoint)
                {
                    case Breakpoint.Xs:
                        _position = TimelinePosition.End;
                        break;
                    case Breakpoint.Md:
                        _position = TimelinePosition.End;
                        break;
                    default:
                        _position = TimelinePosition.Alternate;
                        break;
                }
                // The callback may run outside the renderer's context, so InvokeAsync is used to
                // schedule the re-render.
                InvokeAsync(StateHasChanged);
            })).SubscriptionId;

            StateHasChanged();
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    public async ValueTask DisposeAsync()
    {
        // Removes the handler so it stops updating this component after disposal.
        await BreakpointListener.Unsubscribe(_subscriptionId);
    }
    private async Task<int> GetWidth()
    {
        // Calls the page script function getWindowDimensions and reads its result into
        // WindowDimension.
        var dimension = await JsRuntime.InvokeAsync<WindowDimension>("getWindowDimensions");
        return dimension.Width;
    }
   
}
