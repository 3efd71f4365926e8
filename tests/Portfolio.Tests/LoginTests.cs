/*
 * Tests sign-in and registration through the rendered Login page and the user service. The page
 * has two forms: login first, registration second, each filled input by input in document order
 * and then submitted. Stored passwords are checked only by comparison. A new account's value must
 * differ from a bare SHA-256 of the password and from another account's value for the same
 * password. An account holding a bare SHA-256 must still log in.
 */
using System.Security.Cryptography;
using System.Text;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Portfolio.Data;
using Portfolio.Pages;
using Portfolio.Services;
using Xunit;

namespace Portfolio.Tests
{
	public class LoginTests
	{
		/// <summary>
		/// Lower-case hex SHA-256 of the UTF-8 test password, with no salt.
		/// </summary>
		private static readonly string PlainSha256OfPassword = Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(TestServices.Password)));

		/// <summary>
		/// Sets the inputs of the form at index form from values in order, so values must follow
		/// that form's field order, then submits it.
		/// </summary>
		private static void Fill(IRenderedComponent<Login> page, int form, params string[] values)
		{
			for (int i = 0; i < values.Length; i++)
				page.FindAll("form")[form].QuerySelectorAll("input")[i].Change(values[i]);
			page.FindAll("form")[form].Submit();
		}

		[Fact]
		public async Task LogIn_FillsTheSession_AndGoesToDetail()
		{
			await using var context = TestServices.Context();
			var users = context.Services.GetRequiredService<IUserService>();
			var email = TestServices.NewEmail();
			users.UserInsert(email, TestServices.Password);

			Fill(context.Render<Login>(), 0, email, TestServices.Password);

			var session = context.Services.GetRequiredService<SessionState>();
			Assert.Equal(email, session.Email);
			Assert.Equal(users.UserByEmail(email).UserID, session.UserID);
			Assert.True(users.CheckUser(session));
			Assert.EndsWith("/Detail", context.Services.GetRequiredService<NavigationManager>().Uri);
		}

		[Fact]
		public async Task LogIn_WithAWrongPassword_ShowsAMessageAndStays()
		{
			await using var context = TestServices.Context();
			var email = TestServices.NewEmail();
			context.Services.GetRequiredService<IUserService>().UserInsert(email, TestServices.Password);
			var page = context.Render<Login>();

			Fill(page, 0, email, "Jine123!");

			Assert.Equal("Špatný email nebo heslo", page.Find(".validation-message").TextContent);
			// A failed login leaves the session ID unset.
			Assert.Null(context.Services.GetRequiredService<SessionState>().SessionID);
			Assert.DoesNotContain("Detail", context.Services.GetRequiredService<NavigationManager>().Uri);
		}

		[Fact]
		public async Task Register_StoresASaltedHashOfThePassword_AndRefusesAMismatchAndADuplicate()
		{
			await using var context = TestServices.Context();
			var page = context.Render<Login>();
			var email = TestServices.NewEmail();

			Fill(page, 1, email, TestServices.Password, "Heslo123?");
			Assert.Equal("Hesla se neshodují", page.Find(".validation-message").TextContent);
			Assert.Null(context.Services.GetRequiredService<IUserService>().UserByEmail(email));

			Fill(page, 1, email, TestServices.Password, TestServices.Password);
			Assert.Equal("Registrace proběhla, můžete se přihlásit", page.Find(".validation-message").TextContent);
			var users = context.Services.GetRequiredService<IUserService>();
			var other = TestServices.NewEmail();
			users.UserInsert(other, TestServices.Password);
			// Two accounts with the same password get different stored values, so the hash depends
			// on more than the password.
			Assert.DoesNotContain(users.UserByEmail(email).Password, new[] { PlainSha256OfPassword, users.UserByEmail(other).Password, TestServices.Password });
			Assert.NotNull(users.Login(email, TestServices.Password));

			Fill(page, 1, email, TestServices.Password, TestServices.Password);
			Assert.Equal("Email je již použitý", page.Find(".validation-message").TextContent);
		}

		[Fact]
		public void LogIn_AcceptsAPasswordStoredEarlierAsAPlainSha256Hash()
		{
			var users = TestServices.Provider().GetRequiredService<IUserService>();
			var email = TestServices.NewEmail();
			// Puts the bare hash in through DBService.UserInsert rather than through the user
			// service.
			DBService.UserInsert(email, PlainSha256OfPassword);

			Assert.NotNull(users.Login(email, TestServices.Password));
			Assert.Null(users.Login(email, "Jine123!"));
		}

		/// <summary>
		/// Each row breaks one rule: empty, no lower-case letter, no upper-case letter, six
		/// characters against the minimum of eight, no digit, no special character. The refused
		/// user must not be stored.
		/// </summary>
		[Theory]
		[InlineData("", "Heslo musí být zadané")]
		[InlineData("HESLO123!", "Heslo musí obsahovat minimálně jedno malé písmeno")]
		[InlineData("heslo123!", "Heslo musí obsahovat minimálně jedno velké písmeno")]
		[InlineData("Hes12!", "Heslo musí být minimálně 8 znaků dlouhé")]
		[InlineData("Heslo!!!!", "Heslo musí obsahovat minimálně jednu číslici.")]
		[InlineData("Heslo1234", "Heslo musí obsahovat minimálně jeden speciální znak")]
		public void UserInsert_RefusesEachPasswordRule(string password, string message)
		{
			var users = TestServices.Provider().GetRequiredService<IUserService>();
			var email = TestServices.NewEmail();

			Assert.Equal(message, users.UserInsert(email, password));
			Assert.Null(users.UserByEmail(email));
		}

		[Fact]
		public void UserInsert_RefusesABadEmail()
		{
			Assert.Equal("Špatná emailová adresa", TestServices.Provider().GetRequiredService<IUserService>().UserInsert("user.example.com", TestServices.Password));
		}
	}
}
