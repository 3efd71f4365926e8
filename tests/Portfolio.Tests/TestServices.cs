using Bunit;
using ChartJs.Blazor;
using ChartJs.Blazor.LineChart;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Services;
using Portfolio.Data;
using Portfolio.Models;
using Portfolio.Services;
using Xunit;

namespace Portfolio.Tests
{
	/// <summary>
	/// The program's services as Startup registers them, pointed at the price stand-in, which is
	/// started once on a free port of 127.0.0.1.
	/// </summary>
	public static class TestServices
	{
		private static readonly Lazy<string> PriceApiAddress = new(() =>
		{
			var app = PriceApi.Program.CreateApp(["--urls", "http://127.0.0.1:0"]);
			app.StartAsync().GetAwaiter().GetResult();
			return app.Urls.First();
		});

		public static IConfiguration Configuration => new ConfigurationBuilder()
			.AddInMemoryCollection(new Dictionary<string, string> { ["PriceApiBaseAddress"] = PriceApiAddress.Value })
			.Build();

		public static IServiceProvider Provider()
		{
			var services = new ServiceCollection();
			AddProgramServices(services);
			return services.BuildServiceProvider();
		}

		/// <summary>
		/// A bUnit context with the program's services; window and viewport width in pixels.
		/// </summary>
		public static BunitContext Context(int width = 1280)
		{
			var context = new BunitContext();
			var testRendererServices = context.Services.Select(service => service.ServiceType).ToHashSet();
			var count = context.Services.Count;
			AddProgramServices(context.Services);
			// The test renderer's own JS runtime and navigation stand where a circuit's would.
			foreach (var service in context.Services.Skip(count).Where(service => testRendererServices.Contains(service.ServiceType)).ToList())
				context.Services.Remove(service);
			context.JSInterop.Mode = JSRuntimeMode.Loose;
			context.JSInterop.Setup<WindowDimension>("getWindowDimensions").SetResult(new WindowDimension { Width = width, Height = 800 });
			context.JSInterop.Setup<BrowserWindowSize>("mudResizeListener.getBrowserWindowSize").SetResult(new BrowserWindowSize { Width = width, Height = 800 });
			return context;
		}

		/// <summary>
		/// Resizes the browser window as MudBlazor's resize listener reports it.
		/// </summary>
		public static Task Resize(BunitContext context, int width, Breakpoint breakpoint)
		{
			var listener = context.JSInterop.Invocations["mudResizeListenerFactory.listenForResize"].Last();
			var reference = listener.Arguments[0];
			var viewport = reference.GetType().GetProperty("Value").GetValue(reference);
			var size = new BrowserWindowSize { Width = width, Height = 800 };
			return context.Renderer.Dispatcher.InvokeAsync(() => (Task)viewport.GetType().GetMethod("RaiseOnResized").Invoke(viewport, [size, breakpoint, listener.Arguments[2]]));
		}

		/// <summary>
		/// A tracker page's chart of ETH and BTC, in USD: after its leading 0, the total holds both
		/// coins at every point of the first.
		/// </summary>
		public static void AssertChartTotalsEthAndBtc(BunitContext context, IRenderedComponent<IComponent> page)
		{
			var api = context.Services.GetRequiredService<IAPIService>();
			var sum = api.GetHistory("ETH", "USD", APIType.Hours, 1, 1).Data.Last().Close + api.GetHistory("BTC", "USD", APIType.Hours, 1, 1).Data.Last().Close;
			var datasets = ((LineConfig)page.FindComponent<Chart>().Instance.Config).Data.Datasets.Cast<LineDataset<decimal>>().ToList();
			Assert.Equal(["ETH", "BTC", "Celkem"], datasets.Select(dataset => dataset.Label));
			Assert.Equal(datasets[0].Count, datasets[2].Count);
			Assert.All(datasets[2].Skip(1), total => Assert.Equal(sum, total));
		}

		public const string Password = "Heslo123!";

		public static string NewEmail() => $"user{Guid.NewGuid():N}@example.com";

		/// <summary>
		/// Stores a new user with a session, as logging in does, and fills the context's SessionState.
		/// </summary>
		public static SessionState SignIn(BunitContext context)
		{
			var users = context.Services.GetRequiredService<IUserService>();
			var email = NewEmail();
			Assert.Equal(string.Empty, users.UserInsert(email, Password));
			var session = context.Services.GetRequiredService<SessionState>();
			session.Email = email;
			session.UserID = users.UserByEmail(email).UserID;
			session.SessionID = Guid.NewGuid().ToString();
			users.UpdateSession(session.UserID, session.SessionID);
			return session;
		}

		private static void AddProgramServices(IServiceCollection services)
		{
			var configuration = Configuration;
			services.AddSingleton(configuration);
			services.AddSingleton(WebApplication.CreateBuilder().Environment);
			new Startup(configuration).ConfigureServices(services);
		}
	}
}
