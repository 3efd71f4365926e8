using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MudBlazor.Services;
using Portfolio.Data;
using Portfolio.Services;

namespace Portfolio
{
	public class Startup
	{
		public Startup(IConfiguration configuration)
		{
			Configuration = configuration;
		}

		public IConfiguration Configuration { get; }

		// This method gets called by the runtime. Use this method to add services to the container.
		public void ConfigureServices(IServiceCollection services)
		{
			services.AddRazorPages();
			services.AddServerSideBlazor();
			services.AddDatabaseDeveloperPageExceptionFilter();
			services.AddMudServices();
			services.AddScoped<IBreakpointService, BreakpointService>();
			services.AddScoped<HttpClient>();

			// DBService calls functions that return rows, which Npgsql runs as SELECT only in this mode.
			AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);

			// Transient services give a new instance on every resolution, so they must not hold
			// per-user data.
			services.AddTransient<IUserService, UserService>();
			services.AddTransient<IPortfolioService, PortfolioService>();
			services.AddTransient<IAPIService, APIService>();
			// In Blazor Server, a scoped service lives for one circuit, so each connected user
			// gets one SessionState.
			services.AddScoped<SessionState>();
		}

		// This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
		public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
		{
			if (env.IsDevelopment())
			{
				app.UseDeveloperExceptionPage();
				app.UseMigrationsEndPoint();
			}
			else
			{
				app.UseExceptionHandler("/Error");
				app.UseHsts();
			}

			app.UseHttpsRedirection();
			app.UseStaticFiles();

			// Authentication and authorization must come after UseRouting and before UseEndpoints,
			// or the endpoint metadata is not seen.
			app.UseRouting();
			app.UseAuthentication();
			app.UseAuthorization();

			app.UseEndpoints(endpoints =>
			{
				endpoints.MapControllers();
				endpoints.MapBlazorHub();
				// Fallback routes have the lowest priority, so only paths nothing else matched
				// reach _Host.
				endpoints.MapFallbackToPage("/_Host");
			});
		}
	}
}
