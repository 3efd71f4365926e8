// Stand-in for MudBlazor 6's IBreakpointService, which no served MudBlazor holds:
// it hands each subscription on to MudBlazor 7's IBrowserViewportService.
namespace MudBlazor.Services
{
	public interface IBreakpointService
	{
		Task<BreakpointServiceSubscribeResult> Subscribe(Action<Breakpoint> callback);

		Task Unsubscribe(Guid subscriptionId);
	}

	public class BreakpointServiceSubscribeResult
	{
		public Guid SubscriptionId { get; set; }
	}

	public class BreakpointService : IBreakpointService
	{
		private readonly IBrowserViewportService _viewportService;

		public BreakpointService(IBrowserViewportService viewportService)
		{
			_viewportService = viewportService;
		}

		/// <summary>
		/// Calls back at once with the current breakpoint, then on every change of breakpoint.
		/// The first one is read from the window, with MudBlazor's default breakpoint widths,
		/// since the viewport service answers with the last size it saw while it had listeners.
		/// </summary>
		public async Task<BreakpointServiceSubscribeResult> Subscribe(Action<Breakpoint> callback)
		{
			var result = new BreakpointServiceSubscribeResult { SubscriptionId = Guid.NewGuid() };
			await _viewportService.SubscribeAsync(result.SubscriptionId, args => callback(args.Breakpoint), fireImmediately: false);
			var width = (await _viewportService.GetCurrentBrowserWindowSizeAsync()).Width;
			callback(width >= 2560 ? Breakpoint.Xxl : width >= 1920 ? Breakpoint.Xl : width >= 1280 ? Breakpoint.Lg : width >= 960 ? Breakpoint.Md : width >= 600 ? Breakpoint.Sm : Breakpoint.Xs);
			return result;
		}

		public Task Unsubscribe(Guid subscriptionId)
		{
			return _viewportService.UnsubscribeAsync(subscriptionId);
		}
	}
}
