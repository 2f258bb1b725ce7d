/*
 * Page at /forgotpassword, in the empty layout, that asks the user API to start a password reset
 * for the entered Email and turns the boolean result into a short status message.
 */
using AuthModule.Services;
using LayoutLib.Components;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace AuthModule.Components.Pages.Auths.ChangePassword;

[Route("/forgotpassword")]
[Layout(typeof(EmptyLayout))]
public partial class ForgotPassword
{
	[Inject] private UserAPIConsumer userAPIConsumer { get; set; } = null;


	private string resultMessage = "";
	private bool isSuccessful = false;

	public string Email { get; set; }

	private async Task ResetPassword()
	{
		isSuccessful = await userAPIConsumer.RequestResetPassword(this.Email);

		if (isSuccessful)
			resultMessage = "Email Sent.";
		else
			resultMessage = "Error.";
	}
}
