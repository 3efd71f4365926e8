/*
 * Runs a portfolio tracker page that needs no account and keeps everything in component memory: a
 * fixed list of fiat and crypto currencies, two transaction types, and a list of transactions that
 * the user adds, edits and deletes through modal dialogs. After each change that is saved,
 * deleted, uploaded or re-priced, the code rebuilds two derived views in a fixed order.
 * PrepareSummary first converts every price and fee into the chosen display currency using rates
 * from the API service. PrepareChart then fetches price history per crypto and fills the chart
 * datasets and listTotal, and RenderSummary combines both results. The markup is built by hand in
 * BuildRenderTree, and the whole portfolio can be saved as JSON through a browser download and
 * loaded back from a file.
 */
using ChartJs.Blazor.LineChart;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Portfolio.Data;
using Portfolio.Models;
using Portfolio.Models.API;
using Portfolio.Services;
using Portfolio.Shared;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;
namespace Portfolio.Pages
{
    /// <summary>
    /// Serves the /Anonymously route inside LoginLayout; all markup comes from BuildRenderTree and
    /// its helper methods rather than a Razor template.
    /// </summary>
    [Layout(typeof(Shared.LoginLayout)), Route("/Anonymously")]
    public class Anonymously : ComponentBase
    {
        /// <summary>
        /// Used only to pass the serialized portfolio to a browser-side DownloadFile function.
        /// </summary>
        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;
        /// <summary>
        /// Supplies exchange rates to PrepareSummary and price history to PrepareChart; both
        /// results are used directly, without awaiting.
        /// </summary>
        [Inject]
        private IAPIService _apiService { get; set; } = null!;

        [Inject]
        private NavigationManager navi { get; set; } = null!;

        /// <summary>
        /// Set in SetupDataInit and never cleared by the shown code; BuildRenderTree draws the
        /// summary and the table only while it is set, and UploadFile overwrites its Name,
        /// PortfolioID and Note.
        /// </summary>
        private PortfolioModel portfolio = null!;
        /// <summary>
        /// The single source for the summary, chart and table. UploadFile replaces it as a whole,
        /// InsertTransaction appends to it and DeleteTransaction removes from it.
        /// </summary>
        private List<TransactionModel> Transactions = null!;
        /// <summary>
        /// The transaction the dialogs act on. A new one is a fresh object that is added to
        /// Transactions on save; for edit or delete it is the same object as the list entry, so
        /// form bindings change that entry at once.
        /// </summary>
        private TransactionModel Transaction = null!;
        private bool showTransactionDialog = false;
        private bool showTransactionDeleteDialog = false;
        /// <summary>
        /// Chooses which half of the transaction form is open: true shows currency, amount, price,
        /// type, date and note; false shows the fee fields. Both headings flip this one flag, so
        /// only one half is open at a time.
        /// </summary>
        private bool showTransactionSection = true;
        /// <summary>
        /// Filled once in SetupDataInit. IsCrypto splits the list for the selects, CurrencyID links
        /// transactions to currencies, and Tag is the key for exchange rates, history requests and
        /// the display currency.
        /// </summary>
        private List<Currency> Currencies = null!;
        private List<TransactionType> TransactionTypes = null!;
        /// <summary>
        /// One entry per transaction, in list order, with price and fees converted into
        /// CurrencyTag; PrepareSummary rebuilds it from scratch.
        /// </summary>
        private List<PortfolioSummaryModel> SummaryModel = null!;
        /// <summary>
        /// Tag of the currency that summary and chart values are expressed in; it starts as the
        /// first fiat tag and changes through the header select.
        /// </summary>
        private string CurrencyTag = null!;
        /// <summary>
        /// Created once and then reused, because the Chart component is given this object;
        /// PrepareChart clears and refills its labels and datasets.
        /// </summary>
        private LineConfig _config = null!;
        /// <summary>
        /// Combined value of all crypto holdings at each chart point, in CurrencyTag; RenderSummary
        /// reads its last element as the current holdings value, or 0 when the list is empty.
        /// </summary>
        private List<decimal> listTotal = null!;
        /// <summary>
        /// Shown at the top of the transaction dialog when not empty; InsertTransaction clears it
        /// at the start of each save attempt.
        /// </summary>
        private string errorMessage = null!;

        /// <summary>
        /// Draws the page skeleton: a sidebar with NavMenu, the top row, the currency row, the
        /// summary and table, and then whichever dialogs are open, placed last so they sit over the
        /// content. The helpers take separate sequence-number ranges, which Blazor's diffing uses
        /// to match frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "sidebar");
            builder.OpenComponent<NavMenu>(4);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "main");
            RenderTopRow(builder);
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "content px-4");
            RenderCurrencyRow(builder);
            // SetupDataInit sets portfolio before the first render, so the summary and table
            // appear from the first pass.
            if (portfolio != null)
            {
                RenderSummary(builder);
                RenderTransactions(builder);
            }
            if (showTransactionDialog)
            {
                RenderTransactionDialog(builder);
            }
            if (showTransactionDeleteDialog)
            {
                RenderDeleteDialog(builder);
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the top bar: the left button downloads the current portfolio, a label wrapping a
        /// hidden file input works as the upload button, and the right button navigates to the
        /// login page.
        /// </summary>
        private void RenderTopRow(RenderTreeBuilder builder)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "top-row px-4 auth");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-lg-6");
            builder.OpenElement(14, "button");
            builder.AddAttribute(15, "style", "float:left;");
            builder.AddAttribute(16, "class", "btn btn-primary");
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadModel));
            builder.AddContent(18, "Stáhnout");
            builder.CloseElement();
            builder.OpenElement(19, "label");
            builder.AddAttribute(20, "class", "button-top-left btn btn-secondary");
            // The input itself is hidden, so clicking the surrounding label opens the file picker;
            // OnChange hands the chosen entries to UploadFile.
            builder.OpenComponent<BlazorInputFile.InputFile>(21);
            builder.AddAttribute(22, "style", "display: none;");
            builder.AddAttribute(23, "OnChange", EventCallback.Factory.Create<BlazorInputFile.IFileListEntry[]>(this, UploadFile));
            builder.CloseComponent();
            builder.AddMarkupContent(24, "Nahrát soubor <span class=\"oi oi-file\" aria-hidden=\"true\"></span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "col-lg-6");
            builder.OpenElement(27, "button");
            builder.AddAttribute(28, "style", "margin-left:20px; float:right;");
            builder.AddAttribute(29, "class", "btn btn-success");
            builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Login));
            builder.AddContent(31, "Přihlášení");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the display-currency picker. Option values are Tags rather than IDs because
        /// SetCurrency stores the value straight into CurrencyTag. No option is marked selected, so
        /// the browser shows the first fiat currency, which is also the starting CurrencyTag.
        /// </summary>
        private void RenderCurrencyRow(RenderTreeBuilder builder)
        {
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "row");
            builder.AddMarkupContent(42, "<div class=\"col-lg-3\"><h1 class=\"mx-3\">Portfolio</h1></div>");
            builder.OpenElement(43, "div");
            builder.AddAttribute(44, "class", "col-lg-2");
            builder.OpenElement(45, "select");
            builder.AddAttribute(46, "class", "inline form-control selectpicker");
            builder.AddAttribute(47, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetCurrency));
            // Only fiat currencies are offered as a display currency.
            foreach (var currency in Currencies.Where(x => !x.IsCrypto))
            {
                builder.OpenElement(48, "option");
                builder.AddAttribute(49, "value", currency.Tag);
                builder.AddContent(50, currency.Name + " (" + currency.Tag + ")");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Computes the headline figures in CurrencyTag, where type 1 and type 2 are the two types
        /// from SetupDataInit. Total adds the latest combined chart value to the cash result of all
        /// trades: with a last listTotal of 1200, sold 300, bought 1000 and fees of 10 and 5, it
        /// shows 1200 + 300 - 1000 - 15 = 485. With no transactions every sum is over an empty
        /// list, so all four figures are 0.
        /// </summary>
        private void RenderSummary(RenderTreeBuilder builder)
        {
            decimal bought = SummaryModel.Where(x => x.TransactionTypeID == 1).Sum(x => x.CalculatedPrice);
            decimal sold = SummaryModel.Where(x => x.TransactionTypeID == 2).Sum(x => x.CalculatedPrice);
            decimal buyFees = SummaryModel.Where(x => x.TransactionTypeID == 1).Sum(x => x.CalculatedFees);
            decimal sellFees = SummaryModel.Where(x => x.TransactionTypeID == 2).Sum(x => x.CalculatedFees);
            decimal total = listTotal.LastOrDefault() + sold - bought - buyFees - sellFees;

            builder.OpenElement(60, "div");
            builder.AddAttribute(61, "class", "row new-section");
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "col-lg-4");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "row item-padding border rounded");
            // N2 formats with two decimals and the current culture's group and decimal separators.
            RenderSummaryItem(builder, "Celková hodnota", total.ToString("N2"));
            RenderSummaryItem(builder, "Celkově nakoupeno", bought.ToString("N2"));
            RenderSummaryItem(builder, "Celkově prodáno", sold.ToString("N2"));
            RenderSummaryItem(builder, "Poplatky", (buyFees + sellFees).ToString("N2"));
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "col-lg-12 item-padding border rounded");
            builder.AddMarkupContent(82, "<h4>Kryptoměny</h4><br>");
            builder.OpenElement(83, "table");
            builder.AddAttribute(84, "class", "col-lg-12");
            builder.OpenElement(85, "tbody");
            // Adds one row per crypto that has at least one transaction, showing units held as
            // bought minus sold amounts; buys of 2 and 0.5 and a sale of 1 show 1.5. The amount is
            // neither priced nor converted here.
            foreach (var crypto in Transactions.GroupBy(x => x.CryptoCurrencyID))
            {
                // Each CryptoCurrencyID must exist in Currencies for the Name and Tag reads below;
                // UploadFile checks this before it accepts a file.
                Currency currency = Currencies.Where(x => x.CurrencyID == crypto.Key).FirstOrDefault();
                builder.OpenElement(86, "tr");
                builder.AddAttribute(87, "class", "col-lg-12 border-bottom");
                builder.OpenElement(88, "td");
                builder.AddAttribute(89, "class", "col-lg-4");
                builder.AddContent(90, currency.Name + " (" + currency.Tag + ")");
                builder.CloseElement();
                builder.OpenElement(91, "td");
                builder.AddAttribute(92, "class", "col-lg-8 float-right");
                builder.AddContent(93, crypto.Where(x => x.TransactionTypeID == 1).Sum(x => x.Amount) - crypto.Where(x => x.TransactionTypeID == 2).Sum(x => x.Amount));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // The chart appears only when there are transactions, which matches PrepareChart
            // filling the datasets only in that case.
            if (Transactions.Count > 0)
            {
                builder.OpenElement(94, "div");
                builder.AddAttribute(95, "class", "col-lg-8");
                builder.OpenComponent<ChartJs.Blazor.Chart>(96);
                builder.AddAttribute(97, "Config", _config);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// Builds one titled tile inside the summary panel. The four calls reuse sequence numbers
        /// 70 to 75, and each call adds a sibling div.
        /// </summary>
        private void RenderSummaryItem(RenderTreeBuilder builder, string title, string value)
        {
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "col-lg-6 item-padding border rounded");
            builder.OpenElement(72, "h4");
            builder.AddContent(73, title);
            builder.CloseElement();
            builder.OpenElement(74, "span");
            builder.AddContent(75, value);
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Lists transactions in ID order. A new entry gets the highest ID plus one, so it appears
        /// last. Each row opens its own tbody, and the pencil and trash icons capture the row's
        /// object, so edit and delete act on the list entry itself.
        /// </summary>
        private void RenderTransactions(RenderTreeBuilder builder)
        {
            builder.OpenElement(130, "div");
            builder.AddAttribute(131, "class", "row new-section");
            builder.OpenElement(132, "div");
            builder.AddAttribute(133, "class", "col-lg-12");
            builder.OpenElement(134, "h3");
            builder.AddContent(135, "Transakce ");
            builder.OpenElement(136, "span");
            builder.AddAttribute(137, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddTransaction));
            builder.AddAttribute(138, "class", "oi icon-button position-under small oi-plus");
            builder.AddAttribute(139, "aria-hidden", "true");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(140, "table");
            builder.AddAttribute(141, "class", "table");
            builder.AddMarkupContent(142, "<thead><tr><th>Kryptoměna</th><th>Množství</th><th>Cena transakce</th><th>Typ transakce</th><th>Poplatek</th><th></th></tr></thead>");
            foreach (var transaction in Transactions.OrderBy(x => x.TransactionID))
            {
                Currency crypto = Currencies.Where(x => x.CurrencyID == transaction.CryptoCurrencyID).FirstOrDefault();
                Currency real = Currencies.Where(x => x.CurrencyID == transaction.RealCurrencyID).FirstOrDefault();
                Currency feeCurrency = Currencies.Where(x => x.CurrencyID == transaction.Fee.CurrencyID).FirstOrDefault();
                // Crypto fees keep their full precision, while fiat fees are shown with exactly
                // two decimals: 0.0005 BTC stays 0.0005, and 1.5 USD becomes 1.50.
                string fee = feeCurrency.IsCrypto
                    ? transaction.Fee.Price + " " + feeCurrency.Name + " (" + feeCurrency.Tag + ")"
                    : transaction.Fee.Price.ToString("0.00") + " " + feeCurrency.Name + " (" + feeCurrency.Tag + ")";
                builder.OpenElement(143, "tbody");
                builder.OpenElement(144, "tr");
                builder.OpenElement(145, "td");
                builder.AddContent(146, crypto.Name + " (" + crypto.Tag + ")");
                builder.CloseElement();
                builder.OpenElement(147, "td");
                builder.AddContent(148, transaction.Amount);
                builder.CloseElement();
                builder.OpenElement(149, "td");
                // Shows the price as entered, in its own currency, not the converted value from
                // SummaryModel.
                builder.AddContent(150, transaction.Price + " " + real.Name + " (" + real.Tag + ")");
                builder.CloseElement();
                builder.OpenElement(151, "td");
                // The type lookup needs TransactionTypeID to be one of the IDs in
                // TransactionTypes.
                builder.AddContent(152, TransactionTypes.Where(x => x.TransactionTypeID == transaction.TransactionTypeID).FirstOrDefault().Name);
                builder.CloseElement();
                builder.OpenElement(153, "td");
                builder.AddContent(154, fee);
                builder.CloseElement();
                builder.OpenElement(155, "td");
                builder.OpenElement(156, "span");
                builder.AddAttribute(157, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditTransaction(transaction)));
                builder.AddAttribute(158, "class", "oi icon-button position-under oi-pencil small");
                builder.AddAttribute(159, "aria-hidden", "true");
                builder.CloseElement();
                builder.OpenElement(160, "span");
                builder.AddAttribute(161, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteTransaction(transaction)));
                builder.AddAttribute(162, "class", "oi icon-button position-under oi-trash small");
                builder.AddAttribute(163, "aria-hidden", "true");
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
        /// Builds the modal for creating or editing Transaction. The X button only toggles the
        /// dialog shut, and values typed into an existing entry are already in the list; the
        /// summary and chart are refreshed only by a save or another recompute.
        /// </summary>
        private void RenderTransactionDialog(RenderTreeBuilder builder)
        {
            builder.OpenElement(200, "div");
            builder.AddAttribute(201, "class", "modal");
            builder.AddAttribute(202, "tabindex", "-1");
            builder.AddAttribute(203, "style", "display:block");
            builder.AddAttribute(204, "role", "dialog");
            builder.OpenElement(205, "div");
            builder.AddAttribute(206, "class", "modal-dialog");
            builder.OpenElement(207, "div");
            builder.AddAttribute(208, "class", "modal-content");
            builder.OpenElement(209, "div");
            builder.AddAttribute(210, "class", "modal-header");
            builder.OpenElement(211, "h3");
            builder.AddAttribute(212, "class", "modal-title");
            // A TransactionID of 0 marks a transaction that InsertTransaction has not yet added.
            builder.AddContent(213, Transaction.TransactionID == 0 ? "Vytvoření transakce" : "Úprava transakce");
            builder.CloseElement();
            builder.OpenElement(214, "button");
            builder.AddAttribute(215, "type", "button");
            builder.AddAttribute(216, "class", "close");
            builder.AddAttribute(217, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowTransactionForm));
            builder.AddMarkupContent(218, "<span aria-hidden=\"true\">X</span>");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(219, "div");
            builder.AddAttribute(220, "class", "modal-body");
            if (!string.IsNullOrEmpty(errorMessage))
            {
                builder.OpenElement(221, "h3");
                builder.AddAttribute(222, "class", "validation-message");
                builder.AddContent(223, errorMessage);
                builder.CloseElement();
            }
            // EditForm wraps the fields with Transaction as its Model. Its OnValidSubmit and the
            // footer save button both run InsertTransaction, which makes its own checks.
            builder.OpenComponent<EditForm>(224);
            builder.AddAttribute(225, "Model", Transaction);
            builder.AddAttribute(226, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, InsertTransaction));
            builder.AddAttribute(227, "class", "card-body cardbody-color p-lg-5");
            // The child content ignores the EditContext and renders RenderTransactionForm as a
            // separate fragment, which is why that method's sequence numbers start again at 0.
            builder.AddAttribute(228, "ChildContent", (RenderFragment<EditContext>)(context => RenderTransactionForm));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(229, "div");
            builder.AddAttribute(230, "class", "modal-footer");
            builder.OpenElement(231, "button");
            builder.AddAttribute(232, "class", "btn btn-block btn-info");
            // The footer button is outside the EditForm, so clicking it calls InsertTransaction
            // directly instead of submitting the form.
            builder.AddAttribute(233, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, InsertTransaction));
            builder.AddAttribute(234, "data-dismiss", "modal");
            builder.AddContent(235, "Uložit");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the form body in two collapsible parts driven by showTransactionSection. Selects
        /// write through the Set handlers, number fields through RenderNumberInput, the date
        /// through InputDate and the note through a string binder, and each writes into Transaction
        /// as soon as its change event fires.
        /// </summary>
        private void RenderTransactionForm(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h4");
            builder.AddAttribute(1, "style", "cursor: pointer;");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeTransactionSection));
            builder.AddContent(3, "Transakce ");
            builder.OpenElement(4, "span");
            // The arrow points up on the open part and down on the closed one; the fees heading
            // below uses the opposite test.
            builder.AddAttribute(5, "class", "oi icon-button position-under small " + (showTransactionSection ? " oi-arrow-top" : "oi-arrow-bottom"));
            builder.AddAttribute(6, "aria-hidden", "true");
            builder.CloseElement();
            builder.CloseElement();
            if (showTransactionSection)
            {
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "mb-3");
                builder.AddMarkupContent(9, "<label>Kryptoměna</label>");
                builder.OpenElement(10, "select");
                builder.AddAttribute(11, "class", "form-control selectpicker");
                builder.AddAttribute(12, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetTransactionCrypto));
                // Option values are CurrencyIDs; SetTransactionCrypto converts the chosen text
                // back to an int.
                foreach (var currency in Currencies.Where(x => x.IsCrypto))
                {
                    builder.OpenElement(13, "option");
                    builder.AddAttribute(14, "value", currency.CurrencyID);
                    builder.AddContent(15, currency.Name + " (" + currency.Tag + ")");
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "mb-3");
                builder.AddMarkupContent(18, "<label>Měna</label>");
                builder.OpenElement(19, "select");
                builder.AddAttribute(20, "class", "form-control selectpicker");
                builder.AddAttribute(21, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetTransactionReal));
                foreach (var currency in Currencies.Where(x => !x.IsCrypto))
                {
                    builder.OpenElement(22, "option");
                    builder.AddAttribute(23, "value", currency.CurrencyID);
                    builder.AddContent(24, currency.Name + " (" + currency.Tag + ")");
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();

                // The step values only set the browser's spin increment for each field: .001 for
                // the coin amount and .01 for the price.
                RenderNumberInput(builder, "Množství mince", ".001", Transaction.Amount, value => Transaction.Amount = value);
                RenderNumberInput(builder, "Cena v měně", ".01", Transaction.Price, value => Transaction.Price = value);

                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "mb-3 row");
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "col-lg-6");
                builder.AddMarkupContent(34, "<label>Typ transakce</label>");
                builder.OpenElement(35, "select");
                builder.AddAttribute(36, "class", "form-control selectpicker");
                builder.AddAttribute(37, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetTransactionType));
                foreach (var type in TransactionTypes)
                {
                    builder.OpenElement(38, "option");
                    builder.AddAttribute(39, "value", type.TransactionTypeID);
                    builder.AddContent(40, type.Name);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "col-lg-6");
                builder.AddMarkupContent(43, "<label>Datum transakce</label>");
                // InputDate needs Value, ValueChanged and ValueExpression together; the expression
                // tells the EditForm which field the value belongs to.
                builder.OpenComponent<InputDate<DateTime>>(44);
                builder.AddAttribute(45, "Value", Transaction.Date);
                builder.AddAttribute(46, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Transaction.Date = value));
                builder.AddAttribute(47, "ValueExpression", (Expression<Func<DateTime>>)(() => Transaction.Date));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(48, "div");
                builder.AddAttribute(49, "class", "mb-3");
                builder.OpenElement(50, "input");
                builder.AddAttribute(51, "type", "text");
                builder.AddAttribute(52, "class", "form-control");
                builder.AddAttribute(53, "id", "password");
                builder.AddAttribute(54, "placeholder", "Poznámka");
                builder.AddAttribute(55, "value", BindConverter.FormatValue(Transaction.Note));
                // Writes the note on the change event, so a text box updates the model when it
                // loses focus rather than on each keystroke.
                builder.AddAttribute(56, "onchange", EventCallback.Factory.CreateBinder(this, value => Transaction.Note = value, Transaction.Note));
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenElement(60, "h4");
            builder.AddAttribute(61, "style", "cursor: pointer;");
            builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeTransactionSection));
            builder.AddContent(63, "Poplatky ");
            builder.OpenElement(64, "span");
            builder.AddAttribute(65, "class", "oi icon-button position-under small " + (!showTransactionSection ? " oi-arrow-top" : "oi-arrow-bottom"));
            builder.AddAttribute(66, "aria-hidden", "true");
            builder.CloseElement();
            builder.CloseElement();
            if (!showTransactionSection)
            {
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "mb-3");
                builder.AddMarkupContent(69, "<label>Měna poplatku</label>");
                builder.OpenElement(70, "select");
                builder.AddAttribute(71, "class", "form-control selectpicker");
                builder.AddAttribute(72, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetFeeCurrency));
                // The fee currency may be any currency, fiat or crypto; the table picks the fee
                // format by IsCrypto.
                foreach (var currency in Currencies)
                {
                    builder.OpenElement(73, "option");
                    builder.AddAttribute(74, "value", currency.CurrencyID);
                    builder.AddContent(75, currency.Name + " (" + currency.Tag + ")");
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();

                // Binds the fee amount to the Fee object, so Fee must be non-null whenever the
                // dialog shows this part.
                RenderNumberInput(builder, "Cena v měně", ".001", Transaction.Fee.Price, value => Transaction.Fee.Price = value);
            }
        }

        /// <summary>
        /// Builds a shared decimal input. Formatting and parsing both use the invariant culture, so
        /// the field always uses a dot as its decimal separator, as the number input type expects,
        /// whatever the page culture. setValue writes the parsed number into the model, and
        /// SetUpdatesAttributeName keeps Blazor's record of the value attribute in step with what
        /// the user typed.
        /// </summary>
        private void RenderNumberInput(RenderTreeBuilder builder, string label, string step, decimal value, Action<decimal> setValue)
        {
            builder.OpenElement(100, "div");
            builder.AddAttribute(101, "class", "mb-3");
            // The label is inserted as raw markup; every caller passes fixed text.
            builder.AddMarkupContent(102, "<label>" + label + "</label>");
            builder.OpenElement(103, "input");
            builder.AddAttribute(104, "type", "number");
            builder.AddAttribute(105, "step", step);
            builder.AddAttribute(106, "class", "form-control");
            builder.AddAttribute(107, "value", BindConverter.FormatValue(value, CultureInfo.InvariantCulture));
            builder.AddAttribute(108, "onchange", EventCallback.Factory.CreateBinder(this, setValue, value, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the confirmation modal for the transaction that the row's trash icon stored in
        /// Transaction. Yes removes that transaction by its ID; No only toggles the dialog shut.
        /// </summary>
        private void RenderDeleteDialog(RenderTreeBuilder builder)
        {
            builder.OpenElement(300, "div");
            builder.AddAttribute(301, "class", "modal");
            builder.AddAttribute(302, "tabindex", "-1");
            builder.AddAttribute(303, "style", "display:block");
            builder.AddAttribute(304, "role", "dialog");
            builder.OpenElement(305, "div");
            builder.AddAttribute(306, "class", "modal-dialog");
            builder.OpenElement(307, "div");
            builder.AddAttribute(308, "class", "modal-content");
            builder.AddMarkupContent(309, "<div class=\"modal-body\"><h4>Chcete odstranit transakci?</h4></div>");
            builder.OpenElement(310, "div");
            builder.AddAttribute(311, "class", "modal-footer");
            builder.OpenElement(312, "button");
            builder.AddAttribute(313, "class", "btn btn-danger");
            // Reads Transaction.TransactionID when the button is clicked, not when the dialog is
            // drawn.
            builder.AddAttribute(314, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteTransaction(Transaction.TransactionID)));
            builder.AddAttribute(315, "data-dismiss", "modal");
            builder.AddContent(316, "Ano");
            builder.CloseElement();
            builder.OpenElement(317, "button");
            builder.AddAttribute(318, "class", "btn btn-warning");
            builder.AddAttribute(319, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowTransactionDeleteForm));
            builder.AddContent(320, "Ne");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the reference data first, because every following line reads Currencies and
        /// TransactionTypes. The first fiat currency becomes the display currency. The starting
        /// Transaction takes the first entry each select lists, so each select's first option
        /// matches the model. Nothing in this method awaits.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            SetupDataInit();
            CurrencyTag = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().Tag;
            Transaction = new TransactionModel()
            {
                Fee = new Fee() { CurrencyID = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().CurrencyID },
                Date = DateTime.Now,
                RealCurrencyID = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().CurrencyID,
                CryptoCurrencyID = Currencies.Where(x => x.IsCrypto).FirstOrDefault().CurrencyID,
                TransactionTypeID = TransactionTypes.FirstOrDefault().TransactionTypeID
            };
        }

        /// <summary>
        /// A toggle, not a plain close; the dialog's X calls it while the dialog is open, so it
        /// closes it.
        /// </summary>
        private void ShowTransactionForm()
        {
            showTransactionDialog = !showTransactionDialog;
        }

        /// <summary>
        /// A toggle; the No button calls it while the confirmation is open, which closes it without
        /// removing anything.
        /// </summary>
        private void ShowTransactionDeleteForm()
        {
            showTransactionDeleteDialog = !showTransactionDeleteDialog;
        }

        /// <summary>
        /// Resets to an empty portfolio and recomputes, which empties SummaryModel and listTotal.
        /// </summary>
        private void SetPortfolio()
        {
            Transactions = new List<TransactionModel>();
            portfolio = new PortfolioModel();
            PrepareSummary();
            PrepareChart();
        }

        /// <summary>
        /// Option values arrive as text and Convert.ToInt32 turns them back into a CurrencyID. The
        /// value is only stored, and totals change after the next save.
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

        /// <summary>
        /// Option values are TransactionTypeIDs, 1 or 2 from SetupDataInit.
        /// </summary>
        private void SetTransactionType(ChangeEventArgs e)
        {
            Transaction.TransactionTypeID = Convert.ToInt32(e.Value.ToString());
        }

        /// <summary>
        /// Flipping the one flag closes the open part of the form and opens the other.
        /// </summary>
        private void ChangeTransactionSection()
        {
            showTransactionSection = !showTransactionSection;
        }

        /// <summary>
        /// Handles a save in a fixed order of checks. It first returns with no message, leaving the
        /// dialog open, when a type or currency ID is 0. It then rejects a negative amount or
        /// price, and then a date later than the current local time. A new transaction gets
        /// numbered and added. An edited one is already the list entry, so only the recompute is
        /// needed.
        /// </summary>
        private void InsertTransaction()
        {
            errorMessage = string.Empty;
            // An ID of 0 means nothing was chosen; the Set handlers and the defaults only assign
            // IDs taken from the lists.
            if (Transaction.TransactionTypeID == 0 || Transaction.RealCurrencyID == 0 || Transaction.CryptoCurrencyID == 0)
            {
                return;
            }
            else if (Transaction.Amount < 0 || Transaction.Price < 0)
            {
                // This message and the date message below keep the dialog open so the user can
                // correct the fields.
                errorMessage = "Hodnoty v polích nemohou být záporné";
            }
            else if(Transaction.Date > DateTime.Now)
            {
                errorMessage = "Špatně zadané datum";
            }
            else
            {
                if(Transaction.TransactionID == 0)
                {
                    Transaction.FeeID = 0;
                    Transaction.PortfolioID = 0;
                    // Numbers a new transaction one above the current highest ID: with IDs 1, 3
                    // and 4 it gets 5, and with an empty list it gets 1.
                    Transaction.TransactionID = Transactions.Count > 0 ? Transactions.Max(x => x.TransactionID) + 1: 1;
                    Transactions.Add(Transaction);
                }
                // Recomputing after both new and edited saves keeps the summary and chart in step
                // with the list before the dialog closes.
                PrepareSummary();
                PrepareChart();
                showTransactionDialog = false;
            }
        }

        /// <summary>
        /// Points Transaction at the row's own object, not a copy, so the form edits the list entry
        /// in place.
        /// </summary>
        private void EditTransaction(TransactionModel model)
        {
            Transaction = model;
            showTransactionDialog = true;
        }

        /// <summary>
        /// Only records which transaction to delete and opens the confirmation; the int overload
        /// does the removal.
        /// </summary>
        private void DeleteTransaction(TransactionModel model)
        {
            Transaction = model;
            showTransactionDeleteDialog = true;
        }

        /// <summary>
        /// Removes the first entry with the given ID. When none matches, Remove receives null and
        /// the list stays unchanged. It then closes the dialog and recomputes both views.
        /// </summary>
        private void DeleteTransaction(int transactionID)
        {
            Transactions.Remove(Transactions.Where(x => x.TransactionID == transactionID).FirstOrDefault());
            showTransactionDeleteDialog = false;
            PrepareSummary();
            PrepareChart();
        }

        /// <summary>
        /// Creates a fresh transaction with TransactionID 0 so that InsertTransaction treats it as
        /// new. It uses the same defaults as OnInitializedAsync and then opens the dialog. The
        /// recompute runs on an unchanged list, so the figures stay the same.
        /// </summary>
        private void AddTransaction()
        {
            Transaction = new TransactionModel()
            {
                Fee = new Fee() { CurrencyID = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().CurrencyID },
                Date = DateTime.Now,
                RealCurrencyID = Currencies.Where(x => !x.IsCrypto).FirstOrDefault().CurrencyID,
                CryptoCurrencyID = Currencies.Where(x => x.IsCrypto).FirstOrDefault().CurrencyID,
                TransactionTypeID = TransactionTypes.FirstOrDefault().TransactionTypeID
            };
            showTransactionDialog = true;
            PrepareSummary();
            PrepareChart();
        }

        /// <summary>
        /// Rebuilds SummaryModel in two passes. The first pass collects the distinct tags of every
        /// price currency and fee currency, so one rate request covers them all. The second pass
        /// converts each price and fee: when its currency tag equals CurrencyTag the value is kept,
        /// otherwise it is divided by the rate stored under that tag. A price of 100 with a rate of
        /// 0.04 becomes 100 / 0.04 = 2500. With no transactions the request is still made, with an
        /// empty tag list.
        /// </summary>
        private void PrepareSummary()
        {
            SummaryModel = new List<PortfolioSummaryModel>();
            List<String> tags = new List<string>();
            foreach (var transaction in Transactions)
            {
                // Each RealCurrencyID and fee CurrencyID must exist in Currencies, because Tag is
                // read from the lookup result.
                string realCurrency = Currencies.Where(y => y.CurrencyID == transaction.RealCurrencyID).FirstOrDefault().Tag;
                string feeCurrency = Currencies.Where(y => y.CurrencyID == transaction.Fee.CurrencyID).FirstOrDefault().Tag;
                if (!tags.Contains(realCurrency)) tags.Add(realCurrency);
                if (!tags.Contains(feeCurrency)) tags.Add(feeCurrency);
            }
            // Requests rates for CurrencyTag against the collected tags; the conversions below
            // find each rate by matching its key to a currency Tag.
            var exchange = _apiService.GetSingleCurrency(CurrencyTag, tags);
            foreach (var transaction in Transactions)
            {
                PortfolioSummaryModel summary = new PortfolioSummaryModel();
                // OriginalCurrencyID holds the crypto ID while OriginalPrice is in the price
                // currency; RenderSummary reads only CalculatedPrice, CalculatedFees and
                // TransactionTypeID.
                summary.OriginalCurrencyID = transaction.CryptoCurrencyID;
                summary.OriginalPrice = transaction.Price;
                // Fiat prices are converted the same way as crypto fees in the next lines; only
                // the rate key differs per transaction.
                summary.CalculatedPrice = Currencies.Where(x => x.CurrencyID == transaction.RealCurrencyID).FirstOrDefault().Tag == CurrencyTag ? transaction.Price : transaction.Price / exchange.Rates.Where(x => x.Key == Currencies.Where(e => e.CurrencyID == transaction.RealCurrencyID).FirstOrDefault().Tag).FirstOrDefault().Value;
                summary.OriginalFees = transaction.Fee.Price;
                summary.CalculatedFees = Currencies.Where(x => x.CurrencyID == transaction.Fee.CurrencyID).FirstOrDefault().Tag == CurrencyTag ? transaction.Fee.Price : transaction.Fee.Price / exchange.Rates.Where(x => x.Key == Currencies.Where(e => e.CurrencyID == transaction.Fee.CurrencyID).FirstOrDefault().Tag).FirstOrDefault().Value;
                summary.OriginalFeeCurrencyID = transaction.Fee.CurrencyID;
                summary.TransactionTypeID = transaction.TransactionTypeID;
                SummaryModel.Add(summary);
            }
        }

        /// <summary>
        /// Receives a Tag from the header select and recomputes both views, so every figure
        /// switches to the new currency.
        /// </summary>
        private void SetCurrency(ChangeEventArgs e)
        {
            CurrencyTag = e.Value.ToString();
            PrepareSummary();
            PrepareChart();
        }

        /// <summary>
        /// Builds one line per crypto plus a total line. The history range runs from the date of
        /// the earliest transaction to now, with one history request per crypto. Each point is
        /// valued as the close price times the net units held at that moment, and the first dataset
        /// fixes the labels and the length of listTotal.
        /// </summary>
        private void PrepareChart()
        {
            // Created only on the first call, then kept because the Chart component holds this
            // instance.
            if (_config == null) _config = new LineConfig();
            listTotal = new List<decimal>();
            // With no transactions, listTotal stays empty and the labels and datasets are not
            // touched; RenderSummary does not draw the chart in that case.
            if (Transactions.Count == 0) return;

            // Replaces the options on each run so the responsive flag and the title are always
            // set.
            _config.Options = new LineOptions
            {
                Responsive = true,
                Title = new ChartJs.Blazor.Common.OptionsTitle
                {
                    Display = true,
                    Text = "Vývoj od začátku"
                }
            };
            // Clears the datasets so a rebuild does not add a second copy of each line.
            _config.Data.Datasets.Clear();

            // Takes only the date part of the earliest transaction, so the span is counted from
            // midnight of that day.
            DateTime from = Transactions.Min(x => x.Date).Date;
            List<TimeExchangeValueModel> listExchange = new List<TimeExchangeValueModel>();
            var timeSpan = DateTime.Now - from;
            // Caps the span at 2000 days: a start 3000 days back is treated as 2000, which bounds
            // the counts passed to GetHistory.
            if (timeSpan.Days > 2000) timeSpan = new TimeSpan(2000, 0, 0, 0, 0);
            foreach (var crypto in Transactions.GroupBy(x => x.CryptoCurrencyID))
            {
                // Picks the history granularity from the span. Under 8 days it requests hourly
                // data with a count of 7 * 24 = 168 and a last argument of 1. Under a year it
                // requests daily data with twice the day count and 12, so 100 days gives 200 and
                // 12. Otherwise it requests daily data with a seventh of the days and 7, so 730
                // days gives 104 and 7.
                if (timeSpan.Days < 8) listExchange.Add(_apiService.GetHistory(Currencies.Where(x => x.CurrencyID == crypto.Key).FirstOrDefault().Tag, CurrencyTag, APIType.Hours, 7 * 24, 1));
                else if (timeSpan.Days < 365) listExchange.Add(_apiService.GetHistory(Currencies.Where(x => x.CurrencyID == crypto.Key).FirstOrDefault().Tag, CurrencyTag, APIType.Daily, timeSpan.Days * 2, 12));
                else listExchange.Add(_apiService.GetHistory(Currencies.Where(x => x.CurrencyID == crypto.Key).FirstOrDefault().Tag, CurrencyTag, APIType.Daily, timeSpan.Days / 7, 7));
            }

            // Labels come only from the first dataset, so they are cleared here before the loop
            // refills them.
            _config.Data.Labels.Clear();
            bool isFirst = true;
            int datasetIndex = 0;
            // Sorting by TimeFromFormat decides which coin becomes the first dataset and so sets
            // the labels and the slots of listTotal.
            foreach (var modelData in listExchange.OrderBy(x => x.TimeFromFormat))
            {
                // Each line is labelled with the Coin value returned by the history request.
                LineDataset<decimal> dataset = new LineDataset<decimal>
                {
                    Label = modelData.Coin,
                };
                // Counts the points of a later dataset that match a label, so a point adds to the
                // listTotal slot of its label.
                int i = 0;
                foreach (var date in modelData.Data)
                {
                    // Values a point as close price times units held by then, that is buys minus
                    // sells of this coin dated at or before the point: bought 2, sold 0.5 and a
                    // close of 100 give 150. A point before the coin's first transaction is 0. The
                    // coin is matched to its currency by comparing Coin with each Tag.
                    decimal actualAmount = Transactions.Any(x => x.CryptoCurrencyID == Currencies.Where(y => y.Tag == modelData.Coin).FirstOrDefault().CurrencyID && x.Date <= date.TimeFormat)
                        ? date.Close * (Transactions.Where(x => x.CryptoCurrencyID == Currencies.Where(y => y.Tag == modelData.Coin).FirstOrDefault().CurrencyID && x.Date <= date.TimeFormat && x.TransactionTypeID == 1).Sum(x => x.Amount) - Transactions.Where(x => x.CryptoCurrencyID == Currencies.Where(y => y.Tag == modelData.Coin).FirstOrDefault().CurrencyID && x.Date <= date.TimeFormat && x.TransactionTypeID == 2).Sum(x => x.Amount))
                        : 0;
                    // Uses date and time labels for hourly data and short dates otherwise. Points
                    // worth 0, before holdings start or after everything is sold, get no label.
                    if (timeSpan.Days < 8 && isFirst && actualAmount != 0) _config.Data.Labels.Add(date.TimeFormat.ToString("MM/dd/yyyy HH:mm"));
                    else if (isFirst && actualAmount != 0) _config.Data.Labels.Add(date.TimeFormat.ToShortDateString());

                    // The first dataset puts a leading 0 before its first real value, so its
                    // points and listTotal start one slot before the first label. The index i used
                    // below for later datasets counts only their points that match a label, so the
                    // point of the first label adds to listTotal[1].
                    if (datasetIndex == 0 && actualAmount != 0)
                    {
                        if(dataset.Count == 0)
                        {
                            dataset.Add(0);
                            listTotal.Add(0);
                        }
                        dataset.Add(actualAmount);
                        listTotal.Add(actualAmount);
                    }
                    else if (datasetIndex > 0 && (_config.Data.Labels.Contains(date.TimeFormat.ToShortDateString()) || _config.Data.Labels.Contains(date.TimeFormat.ToString("MM/dd/yyyy HH:mm"))))
                    {
                        // For each later dataset, only the points whose formatted date matches a
                        // label count; i moves one slot per match and adds this coin's value to
                        // the total at that slot.
                        i++;
                        listTotal[i] += actualAmount;
                        dataset.Add(actualAmount);
                    }
                }
                // After the first dataset both isFirst and datasetIndex show that the labels and
                // listTotal slots are fixed.
                isFirst = false;
                _config.Data.Datasets.Add(dataset);
                datasetIndex++;
            }
            // The combined line, drawn in the color from ColorHexString(255, 99, 132), copies
            // listTotal, including its leading 0 slot.
            LineDataset<decimal> datasetTotal = new LineDataset<decimal>
            {
                Label = "Celkem",
                BorderColor = ChartJs.Blazor.Util.ColorUtil.ColorHexString(255, 99, 132)
            };
            foreach (var total in listTotal)
            {
                datasetTotal.Add(total);
            }
            _config.Data.Datasets.Add(datasetTotal);
        }

        /// <summary>
        /// Builds the fixed reference data: three fiat currencies with IDs 1 to 3, five cryptos
        /// with IDs 4 to 8, and types 1 and 2. Order matters, because the first fiat and first
        /// crypto become the defaults for new transactions and for the display currency. It ends
        /// with an empty, named portfolio and a recompute over the empty list.
        /// </summary>
        private void SetupDataInit()
        {
            Currencies = new List<Currency>();
            Currencies.Add(new Currency { CurrencyID = 1, Name = "Americký dolar", Tag = "USD", Active = true, IsCrypto = false });
            Currencies.Add(new Currency { CurrencyID = 2, Name = "Česká koruna", Tag = "CZK", Active = true, IsCrypto = false });
            Currencies.Add(new Currency { CurrencyID = 3, Name = "Euro dolar", Tag = "EUR", Active = true, IsCrypto = false });
            Currencies.Add(new Currency { CurrencyID = 4, Name = "Bitcoin", Tag = "BTC", Active = true, IsCrypto = true });
            Currencies.Add(new Currency { CurrencyID = 5, Name = "Ethereum", Tag = "ETH", Active = true, IsCrypto = true });
            Currencies.Add(new Currency { CurrencyID = 6, Name = "Tether", Tag = "USDT", Active = true, IsCrypto = true });
            Currencies.Add(new Currency { CurrencyID = 7, Name = "Cardano", Tag = "ADA", Active = true, IsCrypto = true });
            Currencies.Add(new Currency { CurrencyID = 8, Name = "Dogecoin", Tag = "DOGE", Active = true, IsCrypto = true });

            TransactionTypes = new List<TransactionType>();
            TransactionTypes.Add(new TransactionType { Name = "Nákup", TransactionTypeID = 1 });
            TransactionTypes.Add(new TransactionType { Name = "Prodej", TransactionTypeID = 2 });

            // The name and note are carried into downloads and replaced by uploads.
            portfolio = new PortfolioModel() { Name = "Moje portfolio" };
            Transactions = new List<TransactionModel>();
            PrepareSummary();
            PrepareChart();
        }

        /// <summary>
        /// Puts the transactions, name and note into the same PortfolioDTOModel shape that
        /// UploadFile reads, with PortfolioID fixed at 0. It passes the file name and JSON text to
        /// the JavaScript function DownloadFile, which must be defined on the page or InvokeAsync
        /// throws.
        /// </summary>
        private async Task DownloadModel()
        {
            PortfolioDTOModel model = new PortfolioDTOModel();
            model.Transactions = Transactions;
            model.Note = portfolio.Note;
            model.PortfolioID = 0;
            model.Name = portfolio.Name;
            string jsonString = JsonSerializer.Serialize(model);
            await JSRuntime.InvokeAsync<object>("DownloadFile", "portfolioTracker.txt", jsonString);
        }

        /// <summary>
        /// Loads only the first selected file. Dialogs are closed before anything is read. Content
        /// that cannot be parsed or lacks what the page needs returns early, leaving the previous
        /// transactions and figures as they were.
        /// </summary>
        private async Task UploadFile(BlazorInputFile.IFileListEntry[] files)
        {
            // Takes only the first entry; an empty selection skips reading but still recomputes
            // the views below.
            var file = files.FirstOrDefault();
            showTransactionDeleteDialog = false;
            showTransactionDialog = false;
            // Collapses the transaction part of the form, so the next dialog opens on the fee
            // fields.
            showTransactionSection = false;
            if (file != null)
            {
                // The reader and its stream are disposed when the if block ends.
                using var reader = new StreamReader(file.Data);
                string content = await reader.ReadToEndAsync();
                try
                {
                    PortfolioDTOModel model = JsonSerializer.Deserialize<PortfolioDTOModel>(content);
                    // The loaded list replaces the current one as a whole. Transaction IDs and
                    // currency IDs from the file are used as they are. A file without the list or a
                    // fee, or with an ID that Currencies or TransactionTypes lacks, is not loaded,
                    // because the rendering and summary lookups need every one of them.
                    if (model.Transactions == null || model.Transactions.Any(x => x.Fee == null || !TransactionTypes.Any(t => t.TransactionTypeID == x.TransactionTypeID) || new[] { x.CryptoCurrencyID, x.RealCurrencyID, x.Fee.CurrencyID }.Any(id => !Currencies.Any(c => c.CurrencyID == id))))
                        return;
                    Transactions = model.Transactions;
                    portfolio.Name = model.Name;
                    portfolio.PortfolioID = model.PortfolioID;
                    portfolio.Note = model.Note;
                }
                catch (Exception)
                {
                    return;
                }

            }
            // Recomputes from the loaded list, or from the unchanged list when no file was chosen.
            PrepareSummary();
            PrepareChart();
        }

        /// <summary>
        /// Navigates to the login page inside the running app without a full page reload.
        /// </summary>
        private void Login()
        {
            navi.NavigateTo("/Login", false);
        }
    }
}
