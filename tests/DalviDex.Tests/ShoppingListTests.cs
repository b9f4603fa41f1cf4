/*
 * Exercises the shopping lists the app keeps in the phone's SQLite database: creating lists and
 * products, field checks, checking all, deleting with a prompt first, bringing in recommended
 * products, and clearing lists on logout. Tests that restart the phone or read the database use a
 * fresh storage folder. Once the phone is disposed, they open DalviDex.db3 in that folder with
 * sqlite-net to check rows directly. Steps that make the app reload a list are paced with
 * WaitWithout, which polls the screen until one text is present and another gone, because a single
 * WaitFor can match the screen before the reload has finished.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DalviDex.Phone;
using Xunit;
using static DalviDex.Tests.PhoneSteps;

namespace DalviDex.Tests
{
    /// <summary>
    /// The shopping-list jobs: lists and their products in the phone's own database, and the
    /// recommended products brought into a list.
    /// </summary>
    [Collection("app")]
    public class ShoppingListTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Shared by all tests in the class through xUnit's class fixture.
        /// </summary>
        private readonly ServerFixture server;

        public ShoppingListTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void ListsAndTheirProductsLastAcrossARestart()
        {
            string storage = ServerFixture.NewStorage();
            // true marks a first start, so OpenLists enters anonymously instead of waiting for the
            // hub.
            using (var phone = OpenLists(server.StartPhone(storage), true))
            {
                // NewList leaves the phone on the new list's products page, where the products are
                // added.
                NewList(phone, "Mercado semanal");
                AddProduct(phone, "Leche", "3");
                AddProduct(phone, "Pan tajado", "2");
                AddProduct(phone, "Queso", "1");

                // Changed, checked and removed. Each step saves and reloads the list without
                // waiting (async void), so the next starts once the form has closed.
                phone.Send("tap " + (phone.Find("Pan tajado |") + 1));
                // The Guardar button shows that the edit form is open.
                phone.WaitFor("[button] Guardar");
                // Type replaces the quantity field's content with 6.
                Type(phone, "[entry] Cantidad:", "6");
                Tap(phone, "[button] Guardar", "Pan tajado | Cantidad: 6 | Pendiente");
                // The old form's Guardar button must be gone before the row is tapped, or the tap
                // could land on the closing form.
                WaitWithout(phone, "Pan tajado | Cantidad: 6", "[button] Guardar");
                // Tapping the row itself toggles it from pending to bought.
                Tap(phone, "Leche | Cantidad: 3", "Leche | Cantidad: 3 | Comprado");
                // The second position after a product's text is its delete action, while the
                // first, used above, edits it.
                phone.Send("tap " + (phone.Find("Queso |") + 2));
                phone.WaitFor("¿Deseas eliminar este producto de la lista?");
                phone.Send("Eliminar");
                // Waits until Queso is gone while the edited row is still shown, meaning the
                // reload after the delete has finished.
                WaitWithout(phone, "Pan tajado | Cantidad: 6", "Queso");

                // A second list, made and deleted.
                phone.Send("back");
                // Back from the products page lands on the lists page, where the second list is
                // made.
                phone.WaitFor("[ShoppingListPage]");
                NewList(phone, "Asado");
                phone.Send("back");
                phone.WaitFor("Asado");
                // On the lists page, the position right after a list's name is its delete action.
                phone.Send("tap " + (phone.Find("Asado") + 1));
                phone.WaitFor("¿Deseas eliminar esta lista y todos sus productos?");
                phone.Send("Eliminar");
                // The kept list must still show when the deleted one has gone.
                WaitWithout(phone, "Mercado semanal", "Asado");
            }

            // false: the restarted phone already has a session, so OpenLists only waits for the
            // hub.
            using (var phone = OpenLists(server.StartPhone(storage), false))
            {
                string lists = phone.WaitFor("Mercado semanal");
                Assert.DoesNotContain("Asado", lists);
                // The edit, the check and the delete made before the restart all read back.
                string products = Tap(phone, "Mercado semanal", "Pan tajado | Cantidad: 6 | Pendiente");
                Assert.Contains("Leche | Cantidad: 3 | Comprado", products);
                Assert.DoesNotContain("Queso", products);
            }
        }

        [Fact]
        public void ListAndProductFieldsAreCheckedAndDeletingAsksFirst()
        {
            using (var phone = OpenLists(server.NewPhone(), true))
            {
                Tap(phone, "Nueva lista", "Nombre de la lista:");
                // An empty name is refused with the required message.
                Tap(phone, "[button] Crear lista", "Este campo es obligatorio.");
                // 51 characters, one over the limit.
                Type(phone, "Nombre de la lista:", new string('x', 51));
                Tap(phone, "[button] Crear lista", "El nombre de la lista no puede tener más de 50 caracteres.");
                Type(phone, "Nombre de la lista:", "Prueba");
                // A valid name creates the list and opens its products page.
                Tap(phone, "[button] Crear lista", "[CustomProductsListPage]");

                // Product name and quantity: required, at most 50 characters and 4 digits, digits only.
                Tap(phone, "Agregar producto", "[entry] Producto:");
                // The trailing line break matches the button labelled exactly Agregar, not the one
                // for adding a product.
                string screen = Tap(phone, "[button] Agregar\n", "Este campo es obligatorio.");
                // Both fields are empty, so the required message appears exactly twice.
                Assert.Equal(2, screen.Split('\n').Count(l => l.EndsWith("Este campo es obligatorio.")));
                Type(phone, "[entry] Producto:", new string('p', 51));
                // Five digits, one over the four-digit limit. Together with the long name, both
                // messages show at once.
                Type(phone, "[entry] Cantidad:", "12345");
                screen = Tap(phone, "[button] Agregar\n", "La cantidad no puede tener más de 4 dígitos.");
                Assert.Contains("El nombre del producto no puede tener más de 50 caracteres.", screen);
                Type(phone, "[entry] Producto:", "Arepas");
                // Letters and a space fail the digits-only rule even though the text is only four
                // characters long.
                Type(phone, "[entry] Cantidad:", "2 kg");
                Tap(phone, "[button] Agregar\n", "La cantidad solo puede contener números.");
                Type(phone, "[entry] Cantidad:", "2");
                Tap(phone, "[button] Agregar\n", "Arepas | Cantidad: 2 | Pendiente");
                // Two products are now on the list, ready for the check-all step.
                AddProduct(phone, "Tomates", "12");

                // Check all, then (with one more product, shown once the page has reloaded the
                // list) uncheck all.
                Tap(phone, "Marcar o desmarcar todos", "Tomates | Cantidad: 12 | Comprado");
                Assert.Contains("Arepas | Cantidad: 2 | Comprado", phone.Screen);
                // The new product is added as pending, so the list now mixes bought and pending
                // rows.
                AddProduct(phone, "Sal", "1");
                // With the mix, the second check-all turns the bought rows back to pending.
                Tap(phone, "Marcar o desmarcar todos", "Arepas | Cantidad: 2 | Pendiente");
                // No row may read Comprado once the reload ends, including the product added last.
                WaitWithout(phone, "Sal | Cantidad: 1 | Pendiente", "| Comprado");

                // Deleting asks first; cancelled, the product stays.
                phone.Send("tap " + (phone.Find("Arepas |") + 2));
                phone.WaitFor("¿Deseas eliminar este producto de la lista?");
                phone.Send("Cancelar");
                // Cancelling keeps the product on the reloaded page.
                Assert.Contains("Arepas | Cantidad: 2", phone.WaitFor("[CustomProductsListPage]"));
            }
        }

        [Fact]
        public void RecommendedProductsAreShownAndBroughtIntoAList()
        {
            // Fresh storage, so the database can be read once the phone is done.
            string storage = ServerFixture.NewStorage();
            using (var phone = OpenLists(server.StartPhone(storage), true))
            {
                // The recommended products page is reached from the lists page without choosing a
                // list.
                string recommended = Tap(phone, "Productos recomendados", "Arroz 1 kg");
                Assert.Contains("[CustomShoppingListPage]", recommended);
                Assert.Contains("Pan tajado", recommended);
                phone.Send("back");
                phone.WaitFor("[ShoppingListPage]");

                // A list with one product of its own, to show the recommended ones are added next
                // to it.
                NewList(phone, "Despensa");
                AddProduct(phone, "Sal", "1");
                // Each recommended product arrives as pending with its own quantity, and the
                // existing product stays.
                string products = Tap(phone, "Agregar productos recomendados", "Pan tajado | Cantidad: 1 | Pendiente");
                Assert.Contains("Arroz 1 kg | Cantidad: 2 | Pendiente", products);
                Assert.Contains("Leche entera 1 L | Cantidad: 6 | Pendiente", products);
                Assert.Contains("Sal | Cantidad: 1", products);
                // Checking them all is the step whose stored product code is read back afterwards.
                Tap(phone, "Marcar o desmarcar todos", "Pan tajado | Cantidad: 1 | Comprado");
            }

            // Checking them all kept each product's code.
            using (var db = new SQLite.SQLiteConnection(Path.Combine(storage, "DalviDex.db3")))
                Assert.Equal("7701002", db.ExecuteScalar<string>("select PLU from ShoppingProduct where Name = ?", "Pan tajado"));
        }

        [Fact]
        public void LogoutDeletesEveryList()
        {
            string storage = ServerFixture.NewStorage();
            // Signed in, because logging out is what is tested.
            using (var phone = LoggedIn(server.StartPhone(storage), expected: "Hola Laura"))
            {
                OpenFromMenu(phone, "Lista de compras | ", "[ShoppingListPage]");
                // Waits for the lists to finish loading before new ones are made.
                WaitWithout(phone, "[ShoppingListPage]", "[progress]");
                foreach (var name in new[] { "Mercado", "Asado" })
                {
                    NewList(phone, name);
                    // Back to the lists page, waiting until the new list's name is listed.
                    phone.Send("back");
                    phone.WaitFor(name);
                }

                // The logout entry is reached through the menu.
                phone.Send("menu");
                phone.WaitFor("Cerrar sesión");
                Tap(phone, "Cerrar sesión", "¿Deseas cerrar tu sesión?");
                phone.Send("Aceptar");
                // Logout is done when the menu offers sign-in again and no progress is shown.
                WaitWithout(phone, "Iniciar sesión | ", "[progress]");
            }

            // Read after the phone is disposed: every list was deleted at logout, so the table has
            // no rows.
            using (var db = new SQLite.SQLiteConnection(Path.Combine(storage, "DalviDex.db3")))
                Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from ShoppingList"));
        }

        #region Helpers

        /// <summary>
        /// Brings a phone to the lists page, either after an anonymous first entry or, for a phone
        /// restarted on kept storage, after the hub has opened.
        /// </summary>
        private static PhoneDriver OpenLists(PhoneDriver phone, bool firstStart)
        {
            if (firstStart)
                Anonymous(phone);
            else
                phone.WaitFor("[MainHubPage]", 60000);
            OpenFromMenu(phone, "Lista de compras | ", "[ShoppingListPage]");
            // The lists load under a progress and then close the page's forms: wait for the end.
            WaitWithout(phone, "[ShoppingListPage]", "[progress]");
            // Returns the same phone so that the call can be used in a using statement.
            return phone;
        }

        /// <summary>
        /// Fills and submits the new-list form, ending on the new list's products page.
        /// </summary>
        private static void NewList(PhoneDriver phone, string name)
        {
            Tap(phone, "Nueva lista", "Nombre de la lista:");
            Type(phone, "Nombre de la lista:", name);
            Tap(phone, "[button] Crear lista", "[CustomProductsListPage]");
        }

        /// <summary>
        /// Waits for the new row as pending, so the quantity must be given exactly as the row shows
        /// it.
        /// </summary>
        private static void AddProduct(PhoneDriver phone, string name, string quantity)
        {
            Tap(phone, "Agregar producto", "[entry] Producto:");
            Type(phone, "[entry] Producto:", name);
            Type(phone, "[entry] Cantidad:", quantity);
            Tap(phone, "[button] Agregar\n", name + " | Cantidad: " + quantity + " | Pendiente");
        }

        /// <summary>Waits for a screen that shows the first text and no longer the second.</summary>
        private static void WaitWithout(PhoneDriver phone, string shown, string gone)
        {
            // The screen gets 30 seconds to reach the wanted state.
            var deadline = DateTime.UtcNow.AddSeconds(30);
            // Screen is read again on each pass, so a reload that redraws the page is seen.
            while (!(phone.Screen.Contains(shown) && !phone.Screen.Contains(gone)))
            {
                // Fails the test once the deadline has passed, printing the screen as it is then.
                Assert.True(DateTime.UtcNow < deadline, "Sigue \"" + gone + "\" en:\n" + phone.Screen);
                // Polls every 100 milliseconds.
                Thread.Sleep(100);
            }
        }

        #endregion
    }
}
