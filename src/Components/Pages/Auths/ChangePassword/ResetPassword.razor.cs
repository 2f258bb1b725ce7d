/*
 * Page for resetting a password, where the catch-all route segment supplies the Token. It
 * validates a PasswordResetModel through an EditContext, sends the model to the user API and
 * reports the outcome in a message.
 */
using LayoutLib.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.Threading.Tasks;
using AuthModule.Services;
using Auth.Contracts.DTOs.Auth;

namespace AuthModule.Components.Pages.Auths.ChangePassword
{
    [Route("/account/reset-password/{*token}")]
    [Layout(typeof(EmptyLayout))]
    public partial class ResetPassword
    {
        private string resultMessage = "";
        private bool isSuccessful = false;

		private PasswordResetModel passwordResetModel = new PasswordResetModel();

		private EditContext ec;


        [Parameter] public string Token { get; set; }

		[Inject] private UserAPIConsumer userAPIConsumer { get; set; } = null;
        protected override async Task OnInitializedAsync()
        {
            // Wraps passwordResetModel, so Validate in Reset checks this same instance before it
            // is sent.
            ec = new EditContext(passwordResetModel);
        }

        private async Task Reset()
        {
            // Cleared first so an earlier outcome does not linger; if validation fails, the
            // message stays empty.
            resultMessage = "";

            // Copied from the route on every attempt so the sent model carries the token.
            passwordResetModel.Token = Token;

            if (ec.Validate())
            {
                isSuccessful = await userAPIConsumer.ResetPassword(passwordResetModel);

                if (isSuccessful)
                {
                    resultMessage = "Password reset successful.";
                }
                else
                {
                    resultMessage = "Error, Try Again later";
                }
            }
        }
    }
}
