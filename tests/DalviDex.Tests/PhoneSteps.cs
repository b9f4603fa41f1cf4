// The small phone steps the test classes share (imported with using static).
using System.Linq;
using DalviDex.Phone;

namespace DalviDex.Tests
{
    public static class PhoneSteps
    {
        #region Steps

        /// <summary>A phone past the welcome, on the hub with no user.</summary>
        public static PhoneDriver Anonymous(PhoneDriver phone)
        {
            phone.WaitFor("[WelcomeMelraniaPage]", 60000);
            Tap(phone, "Comenzar", "[MainHubPage]");
            return phone;
        }

        /// <summary>A phone signed in (accepting the terms if asked), on a screen with the expected text.</summary>
        public static PhoneDriver LoggedIn(PhoneDriver phone, string email = "laura.gomez@correo.example", string password = "Melrania123", bool terms = false, string expected = "puntos disponibles")
        {
            Login(Anonymous(phone), email, password, terms ? "[TermsPage]" : expected);
            if (terms)
                Tap(phone, "Aceptar", expected);
            return phone;
        }

        /// <summary>Signs in from the side menu; returns the first screen with the expected text.</summary>
        public static string Login(PhoneDriver phone, string email, string password, string expected)
        {
            OpenLogin(phone);
            Type(phone, "Correo electrónico:", email);
            Type(phone, "Contraseña:", password);
            return Tap(phone, "Ingresar", expected);
        }

        public static void OpenLogin(PhoneDriver phone)
        {
            OpenFromMenu(phone, "Iniciar sesión | ", "[LoginPage]");
        }

        public static string OpenFromMenu(PhoneDriver phone, string item, string expected)
        {
            phone.Send("menu");
            phone.WaitFor(item);
            return Tap(phone, item, expected);
        }

        public static void Tap(PhoneDriver phone, string element)
        {
            phone.Send("tap " + Number(phone, element));
        }

        public static string Tap(PhoneDriver phone, string element, string expected)
        {
            Tap(phone, element);
            return phone.WaitFor(expected);
        }

        public static void Type(PhoneDriver phone, string entry, string text)
        {
            phone.Send("type " + Number(phone, entry) + " " + text);
            phone.WaitFor(text);
        }

        /// <summary>Picks the option and waits for the picker to show it.</summary>
        public static void Pick(PhoneDriver phone, string picker, int option)
        {
            Pick(phone, picker, option, picker + " \"" + (option + 1) + "\"");
        }

        public static void Pick(PhoneDriver phone, string picker, int option, string expected)
        {
            phone.Send("pick " + phone.Find(picker) + " " + option);
            phone.WaitFor(expected);
        }

        /// <summary>The element as PhoneDriver.Find gives it; a "\n" in the text marks its line's end.</summary>
        private static int Number(PhoneDriver phone, string text)
        {
            if (!text.Contains("\n"))
                return phone.Find(text);
            var line = (phone.Screen + "\n").Split('\n').Select(l => l + "\n").First(l => l.Contains("] ") && l.Contains(text));
            return int.Parse(line.Substring(0, line.IndexOf('.')).Trim());
        }

        #endregion
    }
}
