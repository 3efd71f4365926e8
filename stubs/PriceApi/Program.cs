// Stand-in for the public crypto price service that APIService calls, which these machines
// cannot reach. It answers the three calls APIService makes, from rates.json: each currency's
// value in one reference currency, a cross rate being the ratio of two values. History has no
// data of its own: every point's close is today's rate. Unknown symbols get the service's error
// object; api_key is accepted and ignored.
using System.Text.Json;

namespace PriceApi
{
	public class Program
	{
		public static void Main(string[] args)
		{
			CreateApp(args).Run();
		}

		public static WebApplication CreateApp(string[] args)
		{
			var app = WebApplication.CreateBuilder(args).Build();
			var values = JsonSerializer.Deserialize<Dictionary<string, decimal>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "rates.json")));
			var json = new JsonSerializerOptions();

			List<string> Symbols(string list) => (list ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
			bool Known(List<string> symbols) => symbols.Count > 0 && symbols.All(values.ContainsKey);
			decimal Rate(string from, string to) => values[from] / values[to];
			Dictionary<string, decimal> Rates(string from, List<string> to) => to.Distinct().ToDictionary(tag => tag, tag => Rate(from, tag));
			IResult Error(string message) => Results.Json(new { Response = "Error", Message = message, Data = new { } }, json);

			app.MapGet("/data/price", (string fsym, string tsyms) =>
				Known([fsym]) && Known(Symbols(tsyms))
					? Results.Json(Rates(fsym, Symbols(tsyms)), json)
					: Error("fsym or tsyms holds an unknown symbol."));

			app.MapGet("/data/pricemulti", (string fsyms, string tsyms) =>
				Known(Symbols(fsyms)) && Known(Symbols(tsyms))
					? Results.Json(Symbols(fsyms).Distinct().ToDictionary(from => from, from => Rates(from, Symbols(tsyms))), json)
					: Error("fsyms or tsyms holds an unknown symbol."));

			app.MapGet("/data/v2/{period}", (string period, string fsym, string tsym, int? limit, int? aggregate) =>
			{
				var unit = period switch { "histominute" => 60, "histohour" => 3600, "histoday" => 86400, _ => 0 };
				if (unit == 0)
					return Results.NotFound();
				if (!Known([fsym, tsym]))
					return Error("fsym or tsym is an unknown symbol.");

				var count = limit ?? 30;
				var step = unit * (aggregate ?? 1);
				var timeTo = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				var close = Rate(fsym, tsym);
				var points = Enumerable.Range(0, count + 1).Select(i => new { time = timeTo - (count - i) * step, close }).ToList();
				return Results.Json(new { Response = "Success", Data = new { TimeFrom = points[0].time, TimeTo = timeTo, Data = points } }, json);
			});

			return app;
		}
	}
}
