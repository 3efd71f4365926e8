/*
 * Renders the personal site's pages with bUnit and checks their content and how layouts follow the
 * window size. Tests set the size with TestServices.Context and change it with
 * TestServices.Resize. The projects test instead fetches its data file from a started copy of the
 * app.
 */
using Bunit;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Portfolio.Pages;
using Xunit;

namespace Portfolio.Tests
{
	public class PersonalPagesTests
	{
		[Fact]
		public async Task Home_ShowsIntroAndItsTwoButtons()
		{
			await using var context = TestServices.Context();
			var page = context.Render<Home>();

			Assert.Contains("Software Engineer", page.Markup);
			Assert.Equal(["contact", "projects"], page.FindAll("a.custom-mud-button").Select(a => a.GetAttribute("href")));
		}

		[Fact]
		public async Task About_ShowsSkillCards_AndItsTimelineFollowsWidthAndBreakpoint()
		{
			// By the breakpoint widths in BreakpointService, 1000 pixels is Md and 1400 is Lg. At
			// Lg the timeline alternates and the h5 date lines go away.
			await using var context = TestServices.Context(1000);
			var page = context.Render<About>();

			Assert.Equal(["innovative", "team work", "goal oriented"], page.FindAll("h4").Select(h => h.TextContent));
			Assert.Equal(TimelinePosition.End, page.FindComponent<MudTimeline>().Instance.TimelinePosition);
			Assert.Contains("2024 (4 Months)", page.FindAll("h5").Select(h => h.TextContent));

			await TestServices.Resize(context, 1400, Breakpoint.Lg);
			Assert.Equal(TimelinePosition.Alternate, page.FindComponent<MudTimeline>().Instance.TimelinePosition);
			Assert.Empty(page.FindAll("h5"));
		}

		[Fact]
		public async Task Program_TimelineIsOneSidedBelow600Pixels_UntilItIsClosed_AndTheCarouselHoldsFourCertificates()
		{
			// By those widths, 500 pixels is Xs and 800 is Sm. Disposing the page must reach the
			// JS cancelListener call, ending its resize subscription.
			await using var context = TestServices.Context(500);
			var page = context.Render<Pages.Program>();

			Assert.Equal(TimelinePosition.Start, page.FindComponent<MudTimeline>().Instance.TimelinePosition);
			Assert.Equal(4, page.FindComponents<MudCarouselItem>().Count);

			await TestServices.Resize(context, 800, Breakpoint.Sm);
			Assert.Equal(TimelinePosition.Alternate, page.FindComponent<MudTimeline>().Instance.TimelinePosition);

			await context.DisposeComponentsAsync();
			Assert.NotEmpty(context.JSInterop.Invocations["mudResizeListenerFactory.cancelListener"]);
		}

		[Fact]
		public async Task Projects_ShowsTheSpinner_ThenOneCardPerProjectOfTheDataFile()
		{
			await using var host = new WebApplicationFactory<Program>();
			var response = new TaskCompletionSource();
			await using var context = TestServices.Context();
			// Each HttpClient the page gets sends through HeldHandler into the in-memory host, so
			// the request waits until response is completed.
			context.Services.AddScoped(_ => new HttpClient(new HeldHandler(response.Task) { InnerHandler = host.Server.CreateHandler() }));

			var page = context.Render<Projects>();
			Assert.Single(page.FindAll(".mud-progress-circular"));

			response.SetResult();
			// Waits up to 30 seconds, since the cards appear only after the held request completes
			// and the page renders again.
			page.WaitForAssertion(() => Assert.Equal(["Portfolio", "Swift app", "Flutter app"], page.FindAll(".custom-link").Select(a => a.TextContent.Trim())), TimeSpan.FromSeconds(30));
			Assert.Empty(page.FindAll(".mud-progress-circular"));
		}

		/// <summary>
		/// Holds the request to the started host until the test lets it through.
		/// </summary>
		private class HeldHandler(Task held) : DelegatingHandler
		{
			protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
			{
				await held;
				return await base.SendAsync(request, cancellationToken);
			}
		}
	}
}
