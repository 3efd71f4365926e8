/*
 * Starts the real app in the Production environment with the component prerenderer replaced, so
 * rendering the host page throws. It then checks that the error handler answers with status 500
 * and the error page text.
 */
using System.Net;
using System.Reflection;
using Microsoft.AspNetCore.Components.Endpoints;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Portfolio.Tests
{
	public class HostTests
	{
		[Fact]
		public async Task InProduction_AnErrorShowsTheErrorPage()
		{
			await using var host = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
				.UseEnvironment("Production")
				.ConfigureTestServices(services => services.AddSingleton(DispatchProxy.Create<IComponentPrerenderer, Failing>())));

			var response = await host.CreateClient().GetAsync("/");

			Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
			Assert.Contains("An error occurred while processing your request.", await response.Content.ReadAsStringAsync());
		}

		/// <summary>
		/// Makes the host page fail: every call to the component renderer throws.
		/// </summary>
		public class Failing : DispatchProxy
		{
			/// <summary>
			/// DispatchProxy.Create needs a public class with a parameterless constructor; any
			/// member called through the proxy throws.
			/// </summary>
			protected override object Invoke(MethodInfo targetMethod, object[] args) => throw new InvalidOperationException("The host page fails.");
		}
	}
}
