/*
 * Shows a product text field and a button that sends the typed product to the Facebook Canvas pay
 * dialog with action "purchaseitem" and quantity 1, and passes the response to the menu's result
 * handler.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
    using Facebook.Unity;
    using Facebook.Unity.Canvas;

    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            FB.Canvas.Pay(this.payProduct, "purchaseitem", 1, null, null, null, null, null, this.HandleResult);
        }
    }
}
