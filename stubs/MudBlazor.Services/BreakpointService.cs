// Stand-in for MudBlazor 6's IBreakpointService, which no served MudBlazor holds:
// it hands each subscription on to MudBlazor 7's IBrowserViewportService.
namespace MudBlazor.Services
{
	public interface IBreakpointService
	{
		Task Subscribe(Action<Breakpoint> callback);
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
		/// </summary>
		public Task Subscribe(Action<Breakpoint> callback)
		{
			return _viewportService.SubscribeAsync(Guid.NewGuid(), args => callback(args.Breakpoint));
		}
	}
}
