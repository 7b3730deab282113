// The host's side of the platform services: the Facebook example Pay menu opened and driven as a
// player would, the iOS store bridge library mapped to the scripts' "__Internal" imports, and the
// iOS purchase command.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Host
{
    public partial class Game
    {
        private static bool s_StoreMapped;

        /// <summary>Maps "__Internal" to the C stand-in of the iOS store, built beside the program.</summary>
        private static void MapStore()
        {
            if (s_StoreMapped)
            {
                return;
            }
            s_StoreMapped = true;
            NativeLibrary.SetDllImportResolver(typeof(IOSIAP).Assembly, (string name, Assembly assembly, DllImportSearchPath? path) =>
                name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libios_store.so")) : IntPtr.Zero);
        }

        /// <summary>`iosbuy PRODUCT`: asks the store through IOSIAP, which maps the product to its number.</summary>
        public void IOSBuy(string product)
        {
            IOSIAP.GetInstance().BuyProductClick(product, (bool success) =>
            {
                Stubs.ServiceLog.Add("ios: purchase " + product + (success ? " completed" : " not completed"));
            });
            Frames(1);
        }

        /// <summary>`fbpay PRODUCT`: opens the Pay example menu, types the product and presses "Call Pay".</summary>
        public void FacebookPay(string product)
        {
            GameObject menu = GameObject.Find("PayMenu");
            if (menu == null)
            {
                menu = new GameObject("PayMenu", typeof(Facebook.Unity.Example.Pay));
            }
            Frames(1);
            GUI.Type(product);
            Frames(1);
            GUI.Press("Call Pay");
            Frames(1);
        }
    }
}
