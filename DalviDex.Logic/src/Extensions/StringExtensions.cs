using System;
namespace DalviDex.Logic.Extensions
{
    /// <summary>
    /// Clase con extensiones para cadenas de caracteres
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Método que remplaza los caracteres con acentos por su
        /// equivalente sin acento
        /// </summary>
        /// <param name="text">Texto con caracteres con acento</param>
        /// <returns></returns>
        public static string RemoveAccents(this string text)
        {
            // Lowercasing first means only the lowercase accented vowels need mapping, e.g.
            // "ÁRBOL" becomes "árbol" and then "arbol". A null text throws here.
            text = text.ToLower();
            // SinAcentos and ConAcentos are parallel arrays: index i in one maps to index i in the
            // other. Both must keep the same length and order.
            char[] SinAcentos = { 'a', 'e', 'i', 'o', 'u' };
            char[] ConAcentos = { 'á', 'é', 'í', 'ó', 'ú' };

            // Only the five acute vowels are replaced. Other marked letters are returned
            // lowercased but otherwise unchanged.
            for (int i = 0; i < ConAcentos.Length; i++)
            {
                text = text.Replace(ConAcentos[i], SinAcentos[i]);
            }
            return text;
        }
    }
}
