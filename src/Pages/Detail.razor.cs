/*
 * Renders a page at /Detail where a signed-in user manages crypto portfolios and their
 * transactions, drawing all markup by hand with RenderTreeBuilder. Initialization loads
 * currencies, transaction types and the user's portfolios through the portfolio service, or sends
 * the user to /Login when there is no session. Choosing a portfolio loads its transactions and
 * fees, after which PrepareSummary converts every price and fee into the chosen display currency
 * with one rate request and PrepareChart fetches price history per coin to build one line per coin
 * plus a total line. Event handlers change shared fields (portfolio, Transaction, Transactions,
 * the dialog flags) and rerun PrepareSummary and PrepareChart whenever the data or the display
 * currency changes. The headline total reads both SummaryModel and listTotal, so the two methods
 * are always called together and in that order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ChartJs.Blazor.Common;
using ChartJs.Blazor.Common.Enums;
using ChartJs.Blazor.LineChart;
using ChartJs.Blazor.Util;
using Portfolio.Data;
using Portfolio.Models;
using Portfolio.Models.API;
using Portfolio.Services;

namespace Portfolio.Pages
{
	/// <summary>
	/// The page has no Razor template; BuildRenderTree below builds the whole tree, and Blazor
	/// re-renders it after each event handler returns.
	/// </summary>
	[Route("/Detail")]
	public class Detail : ComponentBase
	{
		/// <summary>
		/// _apiService supplies exchange rates and price history; _portfolioService reads and
		/// writes portfolios, transactions and fees and supplies the currency and transaction type
		/// lists.
		/// </summary>
		[Inject] private IAPIService _apiService { get; set; }
		[Inject] private IPortfolioService _portfolioService { get; set; }
		[Inject] private NavigationManager navi { get; set; }
		/// <summary>
		/// A null SessionID sends the user to the login page; UserID is passed when a portfolio is
		/// inserted, and the whole session is passed to GetPortfolios.
		/// </summary>
		[Inject] private SessionState session { get; set; }

		/// <summary>
		/// Portfolios feeds the portfolio select. Inserts append to it locally, while a delete
		/// reloads it from the service.
		/// </summary>
		List<PortfolioModel> Portfolios;
		/// <summary>
		/// The portfolio shown or being created. PortfolioID 0 means none is selected or a new one
		/// is being entered. It stays null only when initialization leaves for the login page.
		/// </summary>
		PortfolioModel portfolio;
		/// <summary>
		/// Transactions of the selected portfolio, each with its Fee loaded separately in
		/// SetPortfolio. It is null until a portfolio is first chosen.
		/// </summary>
		List<TransactionModel> Transactions;
		/// <summary>
		/// The model bound to the transaction dialog. For edit and delete it is the very object
		/// held in Transactions, so the dialog's inputs write straight into the listed item.
		/// </summary>
		TransactionModel Transaction;

		/// <summary>
		/// Loaded once in initialization. Rows look up currencies here by CurrencyID and by Tag,
		/// and the non-crypto entries make up the display-currency select.
		/// </summary>
		List<Currency> Currencies;
		List<TransactionType> TransactionTypes;

		/// <summary>
		/// One entry per transaction, with its price and fee converted into the currency named by
		/// CurrencyTag.
		/// </summary>
		List<PortfolioSummaryModel> SummaryModel;

		/// <summary>
		/// Tag of the display currency. It starts as the first non-crypto currency, which is also
		/// the first option the header select shows.
		/// </summary>
		string CurrencyTag;

		bool showPortfolioDialog = false;
		bool showPortfolioDeleteDialog = false;

		bool showTransactionDialog = false;
		bool showTransactionDeleteDialog = false;

		/// <summary>
		/// True shows the transaction fields of the dialog, false shows the fee fields; the two
		/// sections are never open at once.
		/// </summary>
		bool showTransactionSection = true;

		/// <summary>
		/// Set by InsertTransaction when validation fails and shown at the top of the transaction
		/// dialog.
		/// </summary>
		string errorMessage = string.Empty;

		/// <summary>
		/// Created once and handed to the Chart component on each render; PrepareChart refills it
		/// in place.
		/// </summary>
		private LineConfig _config;
		/// <summary>
		/// Total portfolio value per chart point, built by PrepareChart. Its first element is a
		/// leading 0, and its last element is the latest total used by RenderPortfolioDetail.
		/// </summary>
		List<decimal> listTotal;

		bool RestartChart;

		/// <summary>
		/// Sections are drawn in order, and the dialogs come last so they overlay the content; each
		/// dialog is shown purely by its bool flag.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// Nothing is loaded while the page leaves for the login page.
			if (portfolio == null)
				return;

			RenderHeader(builder);

			if (Portfolios.Count != 0)
				RenderPortfolioSelect(builder);

			// Only a successful SetPortfolio leaves portfolio with a non-zero ID, and that same
			// call fills SummaryModel and listTotal, which the detail section needs.
			if (portfolio.PortfolioID != 0)
				RenderPortfolioDetail(builder);

			if (showPortfolioDialog)
				RenderPortfolioDialog(builder);

			if (showPortfolioDeleteDialog)
				RenderPortfolioDeleteDialog(builder);

			if (showTransactionDialog)
				RenderTransactionDialog(builder);

			if (showTransactionDeleteDialog)
				RenderTransactionDeleteDialog(builder);
		}

		/// <summary>
		/// The first icon toggles the portfolio dialog: a plus while no portfolio is selected (so
		/// the dialog creates one), a pencil to edit the selected one. The trash icon appears only
		/// for a selected portfolio.
		/// </summary>
		private void RenderHeader(RenderTreeBuilder builder)
		{
			// Sequence numbers must be literal constants that stay fixed per source position, even
			// inside loops, because Blazor diffs renders by them; do not compute or renumber them.
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "row");

			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "col-lg-3");
			builder.OpenElement(4, "h1");
			builder.AddAttribute(5, "class", "mx-3");
			builder.AddMarkupContent(6, "\r\n\t\t\tPortfolio\r\n\t\t\t");

			builder.OpenElement(7, "span");
			builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPortfolioForm));
			builder.AddAttribute(9, "class", "oi icon-button position-under small " + (portfolio.PortfolioID == 0 ? "oi-plus" : "oi-pencil"));
			builder.AddAttribute(10, "aria-hidden", "true");
			builder.CloseElement();

			if (portfolio.PortfolioID != 0)
			{
				builder.OpenElement(11, "span");
				builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPortfolioDeleteForm));
				builder.AddAttribute(13, "class", "oi icon-button position-under oi-trash small");
				builder.AddAttribute(14, "aria-hidden", "true");
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(15, "\r\n\t");
			builder.OpenElement(16, "div");
			builder.AddAttribute(17, "class", "col-lg-2");
			builder.OpenElement(18, "select");
			builder.AddAttribute(19, "class", "inline form-control selectpicker");
			// The select has no bound value, so after a render the browser shows the first option.
			// SetCurrency reads the option's value, which is the currency Tag.
			builder.AddAttribute(20, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetCurrency));

			foreach (var currency in Currencies.Where(x => !x.IsCrypto))
			{
				builder.OpenElement(21, "option");
				builder.AddAttribute(22, "value", currency.Tag);
				builder.AddContent(23, currency.Name);
				builder.AddContent(24, " (");
				builder.AddContent(25, currency.Tag);
				builder.AddContent(26, ")");
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
		}

		/// <summary>
		/// Option values are PortfolioIDs, which SetPortfolio parses back to integers.
		/// </summary>
		private void RenderPortfolioSelect(RenderTreeBuilder builder)
		{
			builder.OpenElement(27, "div");
			builder.OpenElement(28, "select");
			builder.AddAttribute(29, "class", "inline form-control selectpicker w-25");
			builder.AddAttribute(30, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetPortfolio));

			// This placeholder has no value attribute, so by HTML rules its text becomes the
			// value; SetPortfolio then fails to parse it and falls back to no selection.
			builder.OpenElement(31, "option");
			builder.AddContent(32, "--vyberte portfolio--");
			builder.CloseElement();

			foreach (var item in Portfolios)
			{
				builder.OpenElement(33, "option");
				builder.AddAttribute(34, "value", item.PortfolioID);
				builder.AddContent(35, item.Name);
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Transaction type 1 is summed as bought and type 2 as sold, both in the display currency
		/// from SummaryModel.
		/// </summary>
		private void RenderPortfolioDetail(RenderTreeBuilder builder)
		{
			var bought = SummaryModel.Where(x => x.TransactionTypeID == 1);
			var sold = SummaryModel.Where(x => x.TransactionTypeID == 2);

			// Current value from the last chart total plus sale proceeds, minus purchase cost and
			// all fees. Example: last total 1500, sold 200, bought 1000, fees 10 and 5 give 1500 +
			// 200 − 1000 − 10 − 5 = 685. With no chart points, LastOrDefault yields 0.
			decimal totalValue = listTotal.LastOrDefault()
				+ sold.Sum(x => x.CalculatedPrice)
				- bought.Sum(x => x.CalculatedPrice)
				- bought.Sum(x => x.CalculatedFees)
				- sold.Sum(x => x.CalculatedFees);

			builder.OpenElement(36, "div");
			builder.AddAttribute(37, "class", "row new-section");

			builder.OpenElement(38, "div");
			builder.AddAttribute(39, "class", "col-lg-4");
			builder.OpenElement(40, "div");
			builder.AddAttribute(41, "class", "row item-padding border rounded");

			builder.OpenElement(42, "div");
			builder.AddAttribute(43, "class", "col-lg-6 item-padding border rounded");
			builder.AddMarkupContent(44, "<h4>\r\n\t\t\t\t\tCelková hodnota\r\n\t\t\t\t</h4>\r\n\t\t\t\t");
			builder.OpenElement(45, "span");
			builder.AddContent(46, totalValue.ToString("N2"));
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(47, "\r\n\t\t\t");
			builder.OpenElement(48, "div");
			builder.AddAttribute(49, "class", "col-lg-6 item-padding border rounded");
			builder.AddMarkupContent(50, "<h4>\r\n\t\t\t\t\tCelkově nakoupeno\r\n\t\t\t\t</h4>\r\n\t\t\t\t");
			builder.OpenElement(51, "span");
			builder.AddContent(52, bought.Sum(x => x.CalculatedPrice).ToString("N2"));
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(53, "\r\n\t\t\t");
			builder.OpenElement(54, "div");
			builder.AddAttribute(55, "class", "col-lg-6 item-padding border rounded");
			builder.AddMarkupContent(56, "<h4>\r\n\t\t\t\t\tCelkově prodáno\r\n\t\t\t\t</h4>\r\n\t\t\t\t");
			builder.OpenElement(57, "span");
			builder.AddContent(58, sold.Sum(x => x.CalculatedPrice).ToString("N2"));
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(59, "\r\n\t\t\t");
			builder.OpenElement(60, "div");
			builder.AddAttribute(61, "class", "col-lg-6 item-padding border rounded");
			builder.AddMarkupContent(62, "<h4>\r\n\t\t\t\t\tPoplatky\r\n\t\t\t\t</h4>\r\n\t\t\t\t");
			builder.OpenElement(63, "span");
			builder.AddContent(64, (bought.Sum(x => x.CalculatedFees) + sold.Sum(x => x.CalculatedFees)).ToString("N2"));
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(65, "\r\n\t\t\t");
			builder.OpenElement(66, "div");
			builder.AddAttribute(67, "class", "col-lg-12 item-padding border rounded");
			builder.AddMarkupContent(68, "<h4>\r\n\t\t\t\t\tKryptoměny\r\n\t\t\t\t</h4>\r\n\t\t\t\t<br>\r\n\t\t\t\t");
			builder.OpenElement(69, "table");
			builder.AddAttribute(70, "class", "col-lg-12");
			builder.OpenElement(71, "tbody");

			// One row per coin held. Example: buys of 2 and 0.5 and a sale of 1 give a holding of
			// 1.5.
			foreach (var crypto in Transactions.GroupBy(x => x.CryptoCurrencyID))
			{
				var cryptoCurrency = Currencies.Where(x => x.CurrencyID == crypto.Key).FirstOrDefault();
				decimal holding = crypto.Where(x => x.TransactionTypeID == 1).Sum(x => x.Amount) - crypto.Where(x => x.TransactionTypeID == 2).Sum(x => x.Amount);

				builder.OpenElement(72, "tr");
				builder.AddAttribute(73, "class", "col-lg-12 border-bottom");

				builder.OpenElement(74, "td");
				builder.AddAttribute(75, "class", "col-lg-4");
				builder.AddContent(76, cryptoCurrency.Name);
				builder.AddContent(77, " (");
				builder.AddContent(78, cryptoCurrency.Tag);
				builder.AddMarkupContent(79, ")\r\n\t\t\t\t\t\t\t\t");
				builder.CloseElement();

				builder.AddMarkupContent(80, "\r\n\t\t\t\t\t\t\t\t");
				builder.OpenElement(81, "td");
				builder.AddAttribute(82, "class", "col-lg-8 float-right");
				builder.AddContent(83, holding);
				builder.CloseElement();

				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			// With no transactions PrepareChart returns before filling the config, so the chart is
			// left out.
			if (Transactions.Count > 0)
			{
				builder.OpenElement(84, "div");
				builder.AddAttribute(85, "class", "col-lg-8");
				builder.OpenComponent<ChartJs.Blazor.Chart>(86);
				builder.AddAttribute(87, "Config", _config);
				builder.CloseComponent();
				builder.CloseElement();
			}

			builder.CloseElement();

			builder.AddMarkupContent(88, "\r\n\t");
			builder.OpenElement(89, "div");
			builder.AddAttribute(90, "class", "row new-section");
			builder.OpenElement(91, "div");
			builder.AddAttribute(92, "class", "col-lg-12");

			builder.OpenElement(93, "h3");
			builder.AddMarkupContent(94, "\r\n\t\t\t\tTransakce ");
			builder.OpenElement(95, "span");
			builder.AddAttribute(96, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddTransaction));
			builder.AddAttribute(97, "class", "oi icon-button position-under small oi-plus");
			builder.AddAttribute(98, "aria-hidden", "true");
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(99, "\r\n\t\t\t");
			builder.OpenElement(100, "table");
			builder.AddAttribute(101, "class", "table");
			builder.AddMarkupContent(102, "<thead><tr><th>\r\n\t\t\t\t\t\t\tKryptoměna\r\n\t\t\t\t\t\t</th>\r\n\t\t\t\t\t\t<th>\r\n\t\t\t\t\t\t\tMnožství\r\n\t\t\t\t\t\t</th>\r\n\t\t\t\t\t\t<th>\r\n\t\t\t\t\t\t\tCena transakce\r\n\t\t\t\t\t\t</th>\r\n\t\t\t\t\t\t<th>\r\n\t\t\t\t\t\t\tTyp transakce\r\n\t\t\t\t\t\t</th>\r\n\t\t\t\t\t\t<th>\r\n\t\t\t\t\t\t\tPoplatek\r\n\t\t\t\t\t\t</th>\r\n\t\t\t\t\t\t<th></th></tr></thead>");

			// Rows are ordered by TransactionID, so new inserts, which receive their ID from the
			// service, appear at the end.
			foreach (var transaction in Transactions.OrderBy(x => x.TransactionID))
			{
				var cryptoCurrency = Currencies.Where(x => x.CurrencyID == transaction.CryptoCurrencyID).FirstOrDefault();
				var realCurrency = Currencies.Where(x => x.CurrencyID == transaction.RealCurrencyID).FirstOrDefault();
				// Fee currency can be crypto or not, since the fee dialog lists every currency.
				var feeCurrency = Currencies.Where(x => x.CurrencyID == transaction.Fee.CurrencyID).FirstOrDefault();
				string feeText = string.Empty;

				builder.OpenElement(103, "tbody");
				builder.OpenElement(104, "tr");

				builder.OpenElement(105, "td");
				builder.AddContent(106, cryptoCurrency.Name);
				builder.AddContent(107, " (");
				builder.AddContent(108, cryptoCurrency.Tag);
				builder.AddMarkupContent(109, ")\r\n\t\t\t\t\t\t\t");
				builder.CloseElement();

				builder.AddMarkupContent(110, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(111, "td");
				builder.AddContent(112, transaction.Amount);
				builder.CloseElement();

				builder.AddMarkupContent(113, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(114, "td");
				builder.AddContent(115, transaction.Price);
				builder.AddContent(116, " ");
				builder.AddContent(117, realCurrency.Name);
				builder.AddContent(118, " (");
				builder.AddContent(119, realCurrency.Tag);
				builder.AddMarkupContent(120, ")\r\n\t\t\t\t\t\t\t");
				builder.CloseElement();

				builder.AddMarkupContent(121, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(122, "td");
				builder.AddContent(123, TransactionTypes.Where(x => x.TransactionTypeID == transaction.TransactionTypeID).FirstOrDefault().Name);
				builder.CloseElement();

				builder.AddMarkupContent(124, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(125, "td");

				// Crypto fees print at full precision, other fees with two decimals, for example
				// 0.5 becomes "0.50".
				if (feeCurrency.IsCrypto)
					feeText = $"{transaction.Fee.Price} {feeCurrency.Name} ({feeCurrency.Tag})";
				else
					feeText = $"{transaction.Fee.Price.ToString("0.00")} {feeCurrency.Name} ({feeCurrency.Tag})";

				builder.AddContent(126, feeText);
				builder.CloseElement();

				builder.AddMarkupContent(127, "\r\n\t\t\t\t\t\t\t");
				builder.OpenElement(128, "td");

				builder.OpenElement(129, "span");
				// Each foreach iteration has its own transaction variable, so every row's
				// callbacks act on that row's object.
				builder.AddAttribute(130, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditTransaction(transaction)));
				builder.AddAttribute(131, "class", "oi icon-button position-under oi-pencil small");
				builder.AddAttribute(132, "aria-hidden", "true");
				builder.CloseElement();

				builder.AddMarkupContent(133, "\r\n\t\t\t\t\t\t\t\t");
				builder.OpenElement(134, "span");
				builder.AddAttribute(135, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteTransaction(transaction)));
				builder.AddAttribute(136, "class", "oi icon-button position-under oi-trash small");
				builder.AddAttribute(137, "aria-hidden", "true");
				builder.CloseElement();

				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Shared by create and edit: PortfolioID 0 chooses the create title, and InsertPortfolio
		/// makes the same split. The close button calls the toggle, which here always closes.
		/// </summary>
		private void RenderPortfolioDialog(RenderTreeBuilder builder)
		{
			builder.OpenElement(138, "div");
			builder.AddAttribute(139, "class", "modal");
			builder.AddAttribute(140, "tabindex", "-1");
			builder.AddAttribute(141, "style", "display:block");
			builder.AddAttribute(142, "role", "dialog");
			builder.OpenElement(143, "div");
			builder.AddAttribute(144, "class", "modal-dialog");
			builder.OpenElement(145, "div");
			builder.AddAttribute(146, "class", "modal-content");

			builder.OpenElement(147, "div");
			builder.AddAttribute(148, "class", "modal-header");
			builder.OpenElement(149, "h3");
			builder.AddAttribute(150, "class", "modal-title");
			builder.AddContent(151, portfolio.PortfolioID == 0 ? "Vytvořit portfolio" : "Upravit existující portfolio");
			builder.CloseElement();
			builder.AddMarkupContent(152, "\r\n\t\t\t\t\t");
			builder.OpenElement(153, "button");
			builder.AddAttribute(154, "type", "button");
			builder.AddAttribute(155, "class", "close");
			builder.AddAttribute(156, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPortfolioForm));
			builder.AddMarkupContent(157, "<span aria-hidden=\"true\">X</span>");
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(158, "\r\n\t\t\t\t");
			builder.OpenElement(159, "div");
			builder.AddAttribute(160, "class", "modal-body");
			builder.OpenComponent<EditForm>(161);
			builder.AddAttribute(162, "Model", portfolio);
			// Both a form submit and the footer button outside the form call InsertPortfolio. With
			// no validator component inside the form, every submit counts as valid, so the name
			// check lives in InsertPortfolio.
			builder.AddAttribute(163, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, InsertPortfolio));
			builder.AddAttribute(164, "class", "card-body cardbody-color p-lg-5");
			builder.AddAttribute(165, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
			{
				formBuilder.OpenElement(166, "div");
				formBuilder.AddAttribute(167, "class", "mb-3");
				formBuilder.OpenElement(168, "input");
				formBuilder.AddAttribute(169, "type", "text");
				formBuilder.AddAttribute(170, "class", "form-control");
				formBuilder.AddAttribute(171, "aria-describedby", "emailHelp");
				formBuilder.AddAttribute(172, "placeholder", "Název");
				// This value plus onchange binder plus SetUpdatesAttributeName is the hand-written
				// form of @bind: the change event writes the string back into portfolio.Name.
				formBuilder.AddAttribute(173, "value", BindConverter.FormatValue(portfolio.Name));
				formBuilder.AddAttribute(174, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => portfolio.Name = value, portfolio.Name));
				formBuilder.SetUpdatesAttributeName("value");
				formBuilder.CloseElement();
				formBuilder.CloseElement();

				formBuilder.AddMarkupContent(175, "\r\n\t\t\t\t\t\t");
				formBuilder.OpenElement(176, "div");
				formBuilder.AddAttribute(177, "class", "mb-3");
				formBuilder.OpenElement(178, "input");
				formBuilder.AddAttribute(179, "type", "text");
				formBuilder.AddAttribute(180, "class", "form-control");
				formBuilder.AddAttribute(181, "id", "password");
				formBuilder.AddAttribute(182, "placeholder", "Poznámka");
				formBuilder.AddAttribute(183, "value", BindConverter.FormatValue(portfolio.Note));
				formBuilder.AddAttribute(184, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => portfolio.Note = value, portfolio.Note));
				formBuilder.SetUpdatesAttributeName("value");
				formBuilder.CloseElement();
				formBuilder.CloseElement();
			}));
			builder.CloseComponent();
			builder.CloseElement();

			builder.AddMarkupContent(185, "\r\n\t\t\t\t");
			builder.OpenElement(186, "div");
			builder.AddAttribute(187, "class", "modal-footer");
			builder.OpenElement(188, "button");
			builder.AddAttribute(189, "class", "btn btn-block btn-info");
			builder.AddAttribute(190, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, InsertPortfolio));
			builder.AddAttribute(191, "data-dismiss", "modal");
			builder.AddMarkupContent(192, "Uložit");
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		private void RenderPortfolioDeleteDialog(RenderTreeBuilder builder)
		{
			builder.OpenElement(193, "div");
			builder.AddAttribute(194, "class", "modal");
			builder.AddAttribute(195, "tabindex", "-1");
			builder.AddAttribute(196, "style", "display:block");
			builder.AddAttribute(197, "role", "dialog");
			builder.OpenElement(198, "div");
			builder.AddAttribute(199, "class", "modal-dialog");
			builder.OpenElement(200, "div");
			builder.AddAttribute(201, "class", "modal-content");

			builder.OpenElement(202, "div");
			builder.AddAttribute(203, "class", "modal-body");
			builder.AddMarkupContent(204, "<h4>Chcete odstranit portfolio?</h4>\r\n\t\t\t\t\t");
			builder.OpenElement(205, "table");
			builder.AddAttribute(206, "class", "table");

			builder.OpenElement(207, "tr");
			builder.AddMarkupContent(208, "<td>Název</td>\r\n\t\t\t\t\t\t\t");
			builder.OpenElement(209, "td");
			builder.AddContent(210, portfolio.Name);
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(211, "\r\n\t\t\t\t\t\t");
			builder.OpenElement(212, "tr");
			builder.AddMarkupContent(213, "<td>Poznámka</td>\r\n\t\t\t\t\t\t\t");
			builder.OpenElement(214, "td");
			builder.AddContent(215, portfolio.Note);
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(216, "\r\n\t\t\t\t");
			builder.OpenElement(217, "div");
			builder.AddAttribute(218, "class", "modal-footer");
			builder.OpenElement(219, "button");
			builder.AddAttribute(220, "class", "btn btn-danger");
			builder.AddAttribute(221, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeletePortfolio));
			builder.AddAttribute(222, "data-dismiss", "modal");
			builder.AddContent(223, "Ano");
			builder.CloseElement();
			builder.AddMarkupContent(224, "\r\n\t\t\t\t\t");
			builder.OpenElement(225, "button");
			builder.AddAttribute(226, "class", "btn btn-warning");
			builder.AddAttribute(227, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPortfolioDeleteForm));
			builder.AddContent(228, "Ne");
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Shared by add and edit, with the title chosen by TransactionID 0. Only one of the two
		/// sections is rendered at a time, depending on showTransactionSection.
		/// </summary>
		private void RenderTransactionDialog(RenderTreeBuilder builder)
		{
			builder.OpenElement(229, "div");
			builder.AddAttribute(230, "class", "modal");
			builder.AddAttribute(231, "tabindex", "-1");
			builder.AddAttribute(232, "style", "display:block");
			builder.AddAttribute(233, "role", "dialog");
			builder.OpenElement(234, "div");
			builder.AddAttribute(235, "class", "modal-dialog");
			builder.OpenElement(236, "div");
			builder.AddAttribute(237, "class", "modal-content");

			builder.OpenElement(238, "div");
			builder.AddAttribute(239, "class", "modal-header");
			builder.OpenElement(240, "h3");
			builder.AddAttribute(241, "class", "modal-title");
			builder.AddContent(242, Transaction.TransactionID == 0 ? "Vytvoření transakce" : "Úprava transakce");
			builder.CloseElement();
			builder.AddMarkupContent(243, "\r\n\t\t\t\t\t");
			builder.OpenElement(244, "button");
			builder.AddAttribute(245, "type", "button");
			builder.AddAttribute(246, "class", "close");
			builder.AddAttribute(247, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowTransactionForm));
			builder.AddMarkupContent(248, "<span aria-hidden=\"true\">X</span>");
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(249, "\r\n\t\t\t\t");
			builder.OpenElement(250, "div");
			builder.AddAttribute(251, "class", "modal-body");

			// Shown until the next save attempt clears it; failed validation keeps the dialog
			// open.
			if (!string.IsNullOrEmpty(errorMessage))
			{
				builder.OpenElement(252, "h3");
				builder.AddAttribute(253, "class", "validation-message");
				builder.AddContent(254, errorMessage);
				builder.CloseElement();
			}

			builder.OpenComponent<EditForm>(255);
			builder.AddAttribute(256, "Model", Transaction);
			builder.AddAttribute(257, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, InsertTransaction));
			builder.AddAttribute(258, "class", "card-body cardbody-color p-lg-5");
			builder.AddAttribute(259, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder =>
			{
				formBuilder.OpenElement(260, "h4");
				formBuilder.AddAttribute(261, "style", "cursor: pointer;");
				// Both section headings call the same toggle, so clicking either one swaps which
				// section is open.
				formBuilder.AddAttribute(262, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeTransactionSection));
				formBuilder.AddMarkupContent(263, "\r\n\t\t\t\t\t\t\tTransakce\r\n\t\t\t\t\t\t\t");
				formBuilder.OpenElement(264, "span");
				formBuilder.AddAttribute(265, "class", "oi icon-button position-under small " + (showTransactionSection ? "oi-arrow-top" : "oi-arrow-bottom"));
				formBuilder.AddAttribute(266, "aria-hidden", "true");
				formBuilder.CloseElement();
				formBuilder.CloseElement();

				if (showTransactionSection)
				{
					formBuilder.OpenElement(267, "div");
					formBuilder.AddAttribute(268, "class", "mb-3");
					formBuilder.AddMarkupContent(269, "<label>\r\n\t\t\t\t\t\t\t\t\tKryptoměna\r\n\t\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t\t");
					formBuilder.OpenElement(270, "select");
					formBuilder.AddAttribute(271, "class", "form-control selectpicker");
					// These selects have no bound value and show their first option.
					// AddTransaction sets CryptoCurrencyID, RealCurrencyID and TransactionTypeID
					// to those same first options, so an untouched select agrees with the model.
					formBuilder.AddAttribute(272, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetTransactionCrypto));
					foreach (var currency in Currencies.Where(x => x.IsCrypto))
					{
						formBuilder.OpenElement(273, "option");
						formBuilder.AddAttribute(274, "value", currency.CurrencyID);
						formBuilder.AddContent(275, currency.Name);
						formBuilder.AddContent(276, " (");
						formBuilder.AddContent(277, currency.Tag);
						formBuilder.AddContent(278, ")");
						formBuilder.CloseElement();
					}
					formBuilder.CloseElement();
					formBuilder.CloseElement();

					formBuilder.AddMarkupContent(279, "\r\n\t\t\t\t\t\t\t");
					formBuilder.OpenElement(280, "div");
					formBuilder.AddAttribute(281, "class", "mb-3");
					formBuilder.AddMarkupContent(282, "<label>\r\n\t\t\t\t\t\t\t\t\tMěna\r\n\t\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t\t");
					formBuilder.OpenElement(283, "select");
					formBuilder.AddAttribute(284, "class", "form-control selectpicker");
					formBuilder.AddAttribute(285, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetTransactionReal));
					foreach (var currency in Currencies.Where(x => !x.IsCrypto))
					{
						formBuilder.OpenElement(286, "option");
						formBuilder.AddAttribute(287, "value", currency.CurrencyID);
						formBuilder.AddContent(288, currency.Name);
						formBuilder.AddContent(289, " (");
						formBuilder.AddContent(290, currency.Tag);
						formBuilder.AddContent(291, ")");
						formBuilder.CloseElement();
					}
					formBuilder.CloseElement();
					formBuilder.CloseElement();

					formBuilder.AddMarkupContent(292, "\r\n\t\t\t\t\t\t\t");
					formBuilder.OpenElement(293, "div");
					formBuilder.AddAttribute(294, "class", "mb-3");
					formBuilder.AddMarkupContent(295, "<label>\r\n\t\t\t\t\t\t\t\t\tMnožství mince\r\n\t\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t\t");
					formBuilder.OpenElement(296, "input");
					formBuilder.AddAttribute(297, "type", "number");
					formBuilder.AddAttribute(298, "min", "0");
					formBuilder.AddAttribute(299, "step", ".001");
					formBuilder.AddAttribute(300, "class", "form-control");
					// Invariant culture formats and parses with '.', which is what an HTML number
					// input uses, so values like 0.5 survive the round trip whatever the server
					// culture.
					formBuilder.AddAttribute(301, "value", BindConverter.FormatValue(Transaction.Amount, CultureInfo.InvariantCulture));
					formBuilder.AddAttribute(302, "onchange", EventCallback.Factory.CreateBinder(this, (decimal value) => Transaction.Amount = value, Transaction.Amount, CultureInfo.InvariantCulture));
					formBuilder.SetUpdatesAttributeName("value");
					formBuilder.CloseElement();
					formBuilder.CloseElement();

					formBuilder.AddMarkupContent(303, "\r\n\t\t\t\t\t\t\t");
					formBuilder.OpenElement(304, "div");
					formBuilder.AddAttribute(305, "class", "mb-3");
					formBuilder.AddMarkupContent(306, "<label>\r\n\t\t\t\t\t\t\t\t\tCena v měně\r\n\t\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t\t");
					formBuilder.OpenElement(307, "input");
					formBuilder.AddAttribute(308, "type", "number");
					formBuilder.AddAttribute(309, "min", "0");
					formBuilder.AddAttribute(310, "step", ".01");
					formBuilder.AddAttribute(311, "class", "form-control");
					formBuilder.AddAttribute(312, "value", BindConverter.FormatValue(Transaction.Price, CultureInfo.InvariantCulture));
					formBuilder.AddAttribute(313, "onchange", EventCallback.Factory.CreateBinder(this, (decimal value) => Transaction.Price = value, Transaction.Price, CultureInfo.InvariantCulture));
					formBuilder.SetUpdatesAttributeName("value");
					formBuilder.CloseElement();
					formBuilder.CloseElement();

					formBuilder.AddMarkupContent(314, "\r\n\t\t\t\t\t\t\t");
					formBuilder.OpenElement(315, "div");
					formBuilder.AddAttribute(316, "class", "mb-3 row");

					formBuilder.OpenElement(317, "div");
					formBuilder.AddAttribute(318, "class", "col-lg-6");
					formBuilder.AddMarkupContent(319, "<label>\r\n\t\t\t\t\t\t\t\t\t\tTyp transakce\r\n\t\t\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t\t\t");
					formBuilder.OpenElement(320, "select");
					formBuilder.AddAttribute(321, "class", "form-control selectpicker");
					formBuilder.AddAttribute(322, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetTransactionType));
					foreach (var type in TransactionTypes)
					{
						formBuilder.OpenElement(323, "option");
						formBuilder.AddAttribute(324, "value", type.TransactionTypeID);
						formBuilder.AddContent(325, type.Name);
						formBuilder.CloseElement();
					}
					formBuilder.CloseElement();
					formBuilder.CloseElement();

					formBuilder.AddMarkupContent(326, "\r\n\t\t\t\t\t\t\t\t");
					formBuilder.OpenElement(327, "div");
					formBuilder.AddAttribute(328, "class", "col-lg-6");
					formBuilder.AddMarkupContent(329, "<label>\r\n\t\t\t\t\t\t\t\t\t\tDatum transakce\r\n\t\t\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t\t\t");
					// InputDate needs ValueExpression to find its field in the cascading
					// EditContext and fails without it; it works here because it sits inside the
					// EditForm's child content.
					formBuilder.OpenComponent<InputDate<DateTime>>(330);
					formBuilder.AddAttribute(331, "Value", Transaction.Date);
					formBuilder.AddAttribute(332, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, (DateTime value) => Transaction.Date = value));
					formBuilder.AddAttribute(333, "ValueExpression", (Expression<Func<DateTime>>)(() => Transaction.Date));
					formBuilder.CloseComponent();
					formBuilder.CloseElement();

					formBuilder.CloseElement();

					formBuilder.AddMarkupContent(334, "\r\n\t\t\t\t\t\t\t");
					formBuilder.OpenElement(335, "div");
					formBuilder.AddAttribute(336, "class", "mb-3");
					formBuilder.OpenElement(337, "input");
					formBuilder.AddAttribute(338, "type", "text");
					formBuilder.AddAttribute(339, "class", "form-control");
					formBuilder.AddAttribute(340, "id", "password");
					formBuilder.AddAttribute(341, "placeholder", "Poznámka");
					formBuilder.AddAttribute(342, "value", BindConverter.FormatValue(Transaction.Note));
					formBuilder.AddAttribute(343, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => Transaction.Note = value, Transaction.Note));
					formBuilder.SetUpdatesAttributeName("value");
					formBuilder.CloseElement();
					formBuilder.CloseElement();
				}

				formBuilder.OpenElement(344, "h4");
				formBuilder.AddAttribute(345, "style", "cursor: pointer;");
				formBuilder.AddAttribute(346, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeTransactionSection));
				formBuilder.AddMarkupContent(347, "\r\n\t\t\t\t\t\t\tPoplatky\r\n\t\t\t\t\t\t\t");
				formBuilder.OpenElement(348, "span");
				formBuilder.AddAttribute(349, "class", "oi icon-button position-under small " + (!showTransactionSection ? "oi-arrow-top" : "oi-arrow-bottom"));
				formBuilder.AddAttribute(350, "aria-hidden", "true");
				formBuilder.CloseElement();
				formBuilder.CloseElement();

				if (!showTransactionSection)
				{
					formBuilder.OpenElement(351, "div");
					formBuilder.AddAttribute(352, "class", "mb-3");
					formBuilder.AddMarkupContent(353, "<label>\r\n\t\t\t\t\t\t\t\t\tMěna poplatku\r\n\t\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t\t");
					formBuilder.OpenElement(354, "select");
					formBuilder.AddAttribute(355, "class", "form-control selectpicker");
					formBuilder.AddAttribute(356, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetFeeCurrency));
					// Unlike the other selects, this one lists every currency, crypto included, so
					// its first option need not match the default fee currency.
					foreach (var currency in Currencies)
					{
						formBuilder.OpenElement(357, "option");
						formBuilder.AddAttribute(358, "value", currency.CurrencyID);
						formBuilder.AddContent(359, currency.Name);
						formBuilder.AddContent(360, " (");
						formBuilder.AddContent(361, currency.Tag);
						formBuilder.AddContent(362, ")");
						formBuilder.CloseElement();
					}
					formBuilder.CloseElement();
					formBuilder.CloseElement();

					formBuilder.AddMarkupContent(363, "\r\n\t\t\t\t\t\t\t");
					formBuilder.OpenElement(364, "div");
					formBuilder.AddAttribute(365, "class", "mb-3");
					formBuilder.AddMarkupContent(366, "<label>\r\n\t\t\t\t\t\t\t\t\tCena v měně\r\n\t\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t\t");
					formBuilder.OpenElement(367, "input");
					formBuilder.AddAttribute(368, "type", "number");
					formBuilder.AddAttribute(369, "step", ".001");
					formBuilder.AddAttribute(370, "class", "form-control");
					formBuilder.AddAttribute(371, "value", BindConverter.FormatValue(Transaction.Fee.Price, CultureInfo.InvariantCulture));
					formBuilder.AddAttribute(372, "onchange", EventCallback.Factory.CreateBinder(this, (decimal value) => Transaction.Fee.Price = value, Transaction.Fee.Price, CultureInfo.InvariantCulture));
					formBuilder.SetUpdatesAttributeName("value");
					formBuilder.CloseElement();
					formBuilder.CloseElement();
				}
			}));
			builder.CloseComponent();
			builder.CloseElement();

			builder.AddMarkupContent(373, "\r\n\t\t\t\t");
			builder.OpenElement(374, "div");
			builder.AddAttribute(375, "class", "modal-footer");
			builder.OpenElement(376, "button");
			builder.AddAttribute(377, "class", "btn btn-block btn-info");
			// Saves through InsertTransaction directly, outside the form's submit path; the dialog
			// closes only when validation passes.
			builder.AddAttribute(378, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, InsertTransaction));
			builder.AddAttribute(379, "data-dismiss", "modal");
			builder.AddMarkupContent(380, "Uložit");
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Confirms removal of the transaction that DeleteTransaction(TransactionModel) stored in
		/// Transaction.
		/// </summary>
		private void RenderTransactionDeleteDialog(RenderTreeBuilder builder)
		{
			builder.OpenElement(381, "div");
			builder.AddAttribute(382, "class", "modal");
			builder.AddAttribute(383, "tabindex", "-1");
			builder.AddAttribute(384, "style", "display:block");
			builder.AddAttribute(385, "role", "dialog");
			builder.OpenElement(386, "div");
			builder.AddAttribute(387, "class", "modal-dialog");
			builder.OpenElement(388, "div");
			builder.AddAttribute(389, "class", "modal-content");
			builder.AddMarkupContent(390, "<div class=\"modal-body\"><h4>Chcete odstranit transakci?</h4></div>\r\n\t\t\t\t");

			builder.OpenElement(391, "div");
			builder.AddAttribute(392, "class", "modal-footer");
			builder.OpenElement(393, "button");
			builder.AddAttribute(394, "class", "btn btn-danger");
			// Transaction.TransactionID is read when the button is clicked and calls the int
			// overload, which does the actual delete.
			builder.AddAttribute(395, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteTransaction(Transaction.TransactionID)));
			builder.AddAttribute(396, "data-dismiss", "modal");
			builder.AddContent(397, "Ano");
			builder.CloseElement();
			builder.AddMarkupContent(398, "\r\n\t\t\t\t\t");
			builder.OpenElement(399, "button");
			builder.AddAttribute(400, "class", "btn btn-warning");
			builder.AddAttribute(401, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowTransactionDeleteForm));
			builder.AddContent(402, "Ne");
			builder.CloseElement();
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// After a redirect, portfolio stays null and BuildRenderTree renders nothing.
		/// </summary>
		protected override async Task OnInitializedAsync()
		{
			// Without a session the user is sent to the login page, and nothing is loaded.
			if (session.SessionID == null)
			{
				navi.NavigateTo("/Login");
				return;
			}

			// A new empty model (ID 0) keeps the detail section hidden until a portfolio is
			// chosen.
			portfolio = new PortfolioModel();
			Currencies = _portfolioService.GetCurrencies();
			TransactionTypes = _portfolioService.GetTransactionTypes();

			// The first non-crypto currency is the default display currency; this needs at least
			// one non-crypto currency, or the Tag access throws.
			CurrencyTag = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().Tag;
			ReloadPortfolios();

			// Same defaults as AddTransaction, so the dialog has a valid model even before the
			// plus icon is used.
			Transaction = new TransactionModel()
			{
				Fee = new Fee() { CurrencyID = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().CurrencyID },
				Date = DateTime.Now,
				RealCurrencyID = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().CurrencyID,
				CryptoCurrencyID = Currencies.Where(x => x.IsCrypto).FirstOrDefault().CurrencyID,
				TransactionTypeID = TransactionTypes.FirstOrDefault().TransactionTypeID,
			};

			// Transactions is still null here, so this only creates _config and an empty
			// listTotal.
			PrepareChart();
		}

		/// <summary>
		/// These toggles serve both to open and to close, so a close button always calls the same
		/// method that opened its dialog.
		/// </summary>
		private void ShowPortfolioForm()
		{
			showPortfolioDialog = !showPortfolioDialog;
		}

		private void ShowPortfolioDeleteForm()
		{
			showPortfolioDeleteDialog = !showPortfolioDeleteDialog;
		}

		private void ShowTransactionForm()
		{
			showTransactionDialog = !showTransactionDialog;
		}

		private void ShowTransactionDeleteForm()
		{
			showTransactionDeleteDialog = !showTransactionDeleteDialog;
		}

		/// <summary>
		/// An empty name returns with the dialog still open. A new portfolio gets its ID from the
		/// insert and is added to the select list, then portfolio is reset to an empty model, so
		/// the user must pick it from the select to see its detail.
		/// </summary>
		private void InsertPortfolio()
		{
			if (string.IsNullOrEmpty(portfolio.Name))
				return;

			// ID 0 means create, any other ID means edit; the edit path writes the already-bound
			// fields back through PortfolioUpdate.
			if (portfolio.PortfolioID == 0)
			{
				portfolio.PortfolioID = _portfolioService.PortfolioInsert(portfolio, session.UserID);

				Portfolios.Add(portfolio);
				portfolio = new PortfolioModel();

				RestartChart = true;
			}
			else
				_portfolioService.PortfolioUpdate(portfolio);

			showPortfolioDialog = false;
		}

		/// <summary>
		/// Any failure (placeholder option, unknown ID, service error) lands in the catch and
		/// returns the page to no selection.
		/// </summary>
		private void SetPortfolio(ChangeEventArgs e)
		{
			try
			{
				Transactions = new List<TransactionModel>();

				// Clearing the datasets first keeps lines from the previous portfolio off the
				// chart if this call fails or the new portfolio has no transactions.
				if (_config != null)
					_config.Data.Datasets.Clear();

				listTotal = new List<decimal>();

				// Convert.ToInt32 throws FormatException for the placeholder text; an ID matching
				// no portfolio leaves portfolio null, and the next line then throws.
				portfolio = Portfolios.Where(x => x.PortfolioID == Convert.ToInt32(e.Value.ToString())).FirstOrDefault();

				foreach (TransactionModel item in _portfolioService.Transactions(portfolio.PortfolioID))
				{
					// Fees are stored apart from transactions and fetched one per transaction by
					// FeeID; later code reads transaction.Fee without null checks.
					item.Fee = _portfolioService.Fee(item.FeeID);
					item.PortfolioID = portfolio.PortfolioID;

					Transactions.Add(item);
				}

				// Summary before chart: both are needed for the total value, and each handler that
				// changes data rebuilds both in this order.
				PrepareSummary();
				PrepareChart();
			}
			catch (Exception)
			{
				// A fresh model with ID 0 hides the detail section again.
				portfolio = new PortfolioModel();
				RestartChart = true;
			}
		}

		/// <summary>
		/// These handlers parse the CurrencyID or TransactionTypeID that the dialog's options carry
		/// as their value.
		/// </summary>
		private void SetFeeCurrency(ChangeEventArgs e)
		{
			Transaction.Fee.CurrencyID = Convert.ToInt32(e.Value.ToString());
		}

		private void SetTransactionCrypto(ChangeEventArgs e)
		{
			Transaction.CryptoCurrencyID = Convert.ToInt32(e.Value.ToString());
		}

		private void SetTransactionReal(ChangeEventArgs e)
		{
			Transaction.RealCurrencyID = Convert.ToInt32(e.Value.ToString());
		}

		private void SetTransactionType(ChangeEventArgs e)
		{
			Transaction.TransactionTypeID = Convert.ToInt32(e.Value.ToString());
		}

		private void ChangeTransactionSection()
		{
			showTransactionSection = !showTransactionSection;
		}

		/// <summary>
		/// Checks run in order and stop at the first failure. On success, a new transaction is
		/// stored and appended, an existing one is updated, and the summary and chart are rebuilt
		/// before the dialog closes.
		/// </summary>
		private void InsertTransaction()
		{
			errorMessage = string.Empty;

			// 0 is the unset value for these IDs; the defaults from AddTransaction fill all three,
			// so this mainly catches empty lists.
			if (Transaction.TransactionTypeID == 0 ||
				Transaction.RealCurrencyID == 0 ||
				Transaction.CryptoCurrencyID == 0)
			{
				errorMessage = "Vyplňte všechny údaje";
			}
			else if (Transaction.Amount < 0 || Transaction.Price < 0)
			{
				errorMessage = "Hodnoty v polích nemohou být záporné";
			}
			else if (Transaction.Date > DateTime.Now)
			{
				// A date picked from the date input carries no time, so today passes and only
				// later days fail here.
				errorMessage = "Špatně zadané datum";
			}
			else
			{
				if (Transaction.TransactionID == 0)
				{
					// The fee is inserted first because the transaction row refers to it; its new
					// ID goes into both Fee.FeeID and Transaction.FeeID through the chained
					// assignment.
					Transaction.FeeID = Transaction.Fee.FeeID = _portfolioService.FeeInsert(Transaction.Fee);
					Transaction.PortfolioID = portfolio.PortfolioID;
					Transaction.TransactionID = _portfolioService.TransactionInsert(Transaction);

					// The dialog model itself is appended, so it stays shared with the list until
					// AddTransaction replaces Transaction with a new object.
					Transactions.Add(Transaction);
				}
				else
				{
					_portfolioService.FeeUpdate(Transaction.Fee);
					_portfolioService.TransactionUpdate(Transaction);
				}

				if(Transactions.Count == 1)
					RestartChart = true;

				// Amounts, prices or currencies may have changed, so both views are recomputed
				// from the full list.
				PrepareSummary();
				PrepareChart();

				showTransactionDialog = false;
			}
		}

		/// <summary>
		/// Uses the listed object itself, so the dialog edits it in place; the service is written
		/// to only on save.
		/// </summary>
		private void EditTransaction(TransactionModel model)
		{
			Transaction = model;
			showTransactionDialog = true;
		}

		/// <summary>
		/// Stores the row's object and opens the confirmation; the int overload does the delete on
		/// confirmation.
		/// </summary>
		private void DeleteTransaction(TransactionModel model)
		{
			Transaction = model;
			showTransactionDeleteDialog = true;
		}

		/// <summary>
		/// Deletes in the service first, then from the local list, then rebuilds the summary and
		/// chart.
		/// </summary>
		private void DeleteTransaction(int transactionID)
		{
			_portfolioService.TransactionDelete(transactionID);

			// When no item matches, FirstOrDefault gives null and Remove leaves the list
			// unchanged.
			Transactions.Remove(Transactions.Where(x => x.TransactionID == transactionID).FirstOrDefault());

			showTransactionDeleteDialog = false;

			PrepareSummary();
			PrepareChart();
		}

		/// <summary>
		/// Fee and real currency default to the first non-crypto currency, crypto to the first
		/// crypto currency, type to the first type; these match the first options the dialog's
		/// selects show.
		/// </summary>
		private void AddTransaction()
		{
			Transaction = new TransactionModel()
			{
				Fee = new Fee() { CurrencyID = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().CurrencyID },
				Date = DateTime.Now,
				RealCurrencyID = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().CurrencyID,
				CryptoCurrencyID = Currencies.Where(x => x.IsCrypto).FirstOrDefault().CurrencyID,
				TransactionTypeID = TransactionTypes.FirstOrDefault().TransactionTypeID,
			};

			showTransactionDialog = true;
		}

		/// <summary>
		/// The list is reloaded from the service rather than edited locally; an empty model hides
		/// the detail section.
		/// </summary>
		private void DeletePortfolio()
		{
			_portfolioService.PortfolioDelete(portfolio.PortfolioID);

			portfolio = new PortfolioModel();

			ReloadPortfolios();

			showPortfolioDeleteDialog = false;
		}

		private void ReloadPortfolios()
		{
			Portfolios = _portfolioService.GetPortfolios(session);
		}

		/// <summary>
		/// Resets SummaryModel even when there are no transactions, so the detail section never
		/// sees stale entries.
		/// </summary>
		private void PrepareSummary()
		{
			SummaryModel = new List<PortfolioSummaryModel>();

			if (Transactions == null)
				return;

			// Distinct tags of every real and fee currency in use, so that one rate request covers
			// all conversions. Example: prices in B and C with fees in B give [B, C].
			var lstCurrency = new List<string>();

			foreach (var transaction in Transactions)
			{
				var currencyTag = Currencies.Where(y => y.CurrencyID == transaction.RealCurrencyID).FirstOrDefault().Tag;
				var feeTag = Currencies.Where(y => y.CurrencyID == transaction.Fee.CurrencyID).FirstOrDefault().Tag;

				if (!lstCurrency.Contains(currencyTag))
					lstCurrency.Add(currencyTag);

				if (!lstCurrency.Contains(feeTag))
					lstCurrency.Add(feeTag);
			}

			// One call returns rates against the display currency for every collected tag.
			var apiResult = _apiService.GetSingleCurrency(CurrencyTag, lstCurrency);

			foreach (var transaction in Transactions)
			{
				var summaryItem = new PortfolioSummaryModel();

				summaryItem.OriginalCurrencyID = transaction.CryptoCurrencyID;
				summaryItem.OriginalPrice = transaction.Price;
				// A price already in the display currency is kept; otherwise it is divided by that
				// currency's rate. Example: display tag A, price 250 in B, rate 25 for B gives 250
				// / 25 = 10.
				summaryItem.CalculatedPrice = Currencies.Where(x => x.CurrencyID == transaction.RealCurrencyID).FirstOrDefault().Tag == CurrencyTag ? transaction.Price : (transaction.Price / apiResult.Rates.Where(x => x.Key == Currencies.Where(e => e.CurrencyID == transaction.RealCurrencyID).FirstOrDefault().Tag).FirstOrDefault().Value);

				summaryItem.OriginalFees = transaction.Fee.Price;
				// Same conversion for fees, which may be in a crypto currency, since fee tags were
				// collected above as well.
				summaryItem.CalculatedFees = Currencies.Where(x => x.CurrencyID == transaction.Fee.CurrencyID).FirstOrDefault().Tag == CurrencyTag ? transaction.Fee.Price : (transaction.Fee.Price / apiResult.Rates.Where(x => x.Key == Currencies.Where(e => e.CurrencyID == transaction.Fee.CurrencyID).FirstOrDefault().Tag).FirstOrDefault().Value);

				summaryItem.OriginalFeeCurrencyID = transaction.Fee.CurrencyID;
				summaryItem.TransactionTypeID = transaction.TransactionTypeID;

				SummaryModel.Add(summaryItem);
			}
		}

		/// <summary>
		/// The option value is the currency Tag; summary and chart are rebuilt so every figure
		/// switches to the new currency.
		/// </summary>
		private void SetCurrency(ChangeEventArgs e)
		{
			CurrencyTag = e.Value.ToString();
			PrepareSummary();
			PrepareChart();
		}

		/// <summary>
		/// Fetches history for each coin held, plots holding value over time per coin, and sums the
		/// coins into listTotal and the total line.
		/// </summary>
		private void PrepareChart()
		{
			if (_config == null)
				_config = new LineConfig();

			// Reset before the early return, so with no transactions the total value reads 0.
			listTotal = new List<decimal>();

			if (Transactions == null || Transactions.Count == 0)
				return;

			_config.Options = new LineOptions
			{
				Responsive = true,
				Title = new OptionsTitle
				{
					Display = true,
					Text = "Vývoj od začátku"
				}
			};

			_config.Data.Datasets.Clear();

			// The earliest transaction day sets the span of history to request.
			DateTime start = Transactions.Min(x => x.Date).Date;

			var apiResult = new List<TimeExchangeValueModel>();

			TimeSpan t = DateTime.Now - start;

			// The span is capped at 2000 days; for example, a first transaction 3000 days ago is
			// treated as 2000.
			if (t.Days > 2000)
				t = new TimeSpan(2000, 0, 0, 0, 0);

			foreach (var crypto in Transactions.GroupBy(x => x.CryptoCurrencyID))
			{
				// The span picks the request. Example: 5 days gives hourly data with 7 * 24 = 168
				// and 1; 100 days gives daily data with 200 and 12; 700 days gives daily data with
				// 100 and 7.
				if (t.Days < 8)
					apiResult.Add(_apiService.GetHistory(Currencies.Where(x => x.CurrencyID == crypto.Key).FirstOrDefault().Tag, CurrencyTag, APIType.Hours, 7 * 24, 1));
				else if (t.Days < 365)
					apiResult.Add(_apiService.GetHistory(Currencies.Where(x => x.CurrencyID == crypto.Key).FirstOrDefault().Tag, CurrencyTag, APIType.Daily, t.Days * 2, 12));
				else
					apiResult.Add(_apiService.GetHistory(Currencies.Where(x => x.CurrencyID == crypto.Key).FirstOrDefault().Tag, CurrencyTag, APIType.Daily, t.Days / 7, 7));
			}

			_config.Data.Labels.Clear();

			// getLabel is true only for the first series, whose points define the x-axis labels;
			// cycle counts series processed.
			bool getLabel = true;
			int cycle = 0;

			// Ordering by start time makes the series that starts earliest the first one, so it
			// sets the labels.
			foreach (var modelData in apiResult.OrderBy(x => x.TimeFromFormat))
			{
				var data = new LineDataset<decimal>()
				{
					Label = modelData.Coin
				};

				int index = 0;

				foreach (var date in modelData.Data)
				{
					// Close price times the net amount held at that point: type 1 amounts dated on
					// or before it minus type 2 amounts. Example: bought 2 on day 1, sold 0.5 on
					// day 3, close 100 on day 4 gives 100 × 1.5 = 150; points before day 1 give 0.
					decimal valueSum = Transactions.Any(x => Currencies.Where(c => c.Tag == modelData.Coin).FirstOrDefault().CurrencyID == x.CryptoCurrencyID && x.Date <= date.TimeFormat) ? ((date.Close) * (Transactions.Where(x => Currencies.Where(c => c.Tag == modelData.Coin).FirstOrDefault().CurrencyID == x.CryptoCurrencyID && x.Date <= date.TimeFormat && x.TransactionTypeID == 1).Sum(x => x.Amount) - Transactions.Where(x => Currencies.Where(c => c.Tag == modelData.Coin).FirstOrDefault().CurrencyID == x.CryptoCurrencyID && x.Date <= date.TimeFormat && x.TransactionTypeID == 2).Sum(x => x.Amount))) : 0;

					// Spans under 8 days label with date and time, others with the culture's short
					// date; points where the first series is zero get no label.
					if (t.Days < 8 && getLabel && valueSum != 0)
						_config.Data.Labels.Add(date.TimeFormat.ToString("MM/dd/yyyy HH:mm"));
					else if (getLabel && valueSum != 0)
						_config.Data.Labels.Add(date.TimeFormat.ToShortDateString());

					// The first series adds only non-zero points, with a leading 0 before its
					// first one. Example: values 0, 0, 120, 130 give data [0, 120, 130] and
					// listTotal [0, 120, 130]; a second series with 40 and 45 on those labels
					// makes listTotal [0, 160, 175].
					if (cycle == 0 && valueSum != 0)
					{
						if (data.Count == 0)
						{
							data.Add(0);
							listTotal.Add(0);
						}

						data.Add(valueSum);
						listTotal.Add(valueSum);
					}
					else if (cycle > 0 && (_config.Data.Labels.Contains(date.TimeFormat.ToShortDateString()) || _config.Data.Labels.Contains(date.TimeFormat.ToString("MM/dd/yyyy HH:mm"))))
					{
						// index counts only the points that match a label. listTotal starts with the
						// leading 0, so the point of the first label adds to listTotal[1].
						index++;
						listTotal[index] += valueSum;
						data.Add(valueSum);
					}
				}

				// Labels are frozen after the first series, and later series match against them.
				getLabel = false;

				_config.Data.Datasets.Add(data);
				cycle++;
			}

			// The total line comes from listTotal, including its leading 0, and is added after all
			// coin lines.
			var dataTotal = new LineDataset<decimal>()
			{
				Label = "Celkem",
				BorderColor = ColorUtil.ColorHexString(255, 99, 132),
			};

			foreach (decimal item in listTotal)
			{
				dataTotal.Add(item);
			}

			// RenderPortfolioDetail reads the last element of listTotal as the current holding
			// value.
			_config.Data.Datasets.Add(dataTotal);
		}
	}
}
