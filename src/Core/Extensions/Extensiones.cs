namespace Core.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Extension methods used by the DA classes and UnitOfWork.
    /// </summary>
    public static class Extensiones
    {
        private static readonly byte[] Llave = Convert.FromHexString("574f1f972ea73a73c78b4366e526e08537ed514260f8b469faa95581ffd1b351");
        private static readonly byte[] Vector = Convert.FromHexString("e7aa44a678210ff317c43c9f83ef2511");

        /// <summary>
        /// Runs the action on each item of the sequence.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
                action(item);
        }

        /// <summary>
        /// Decrypts a Base64 value encrypted with AES-256-CBC and PKCS7 padding under the key and IV above.
        /// </summary>
        public static string Desencriptar(this string texto)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Llave;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(texto), Vector, PaddingMode.PKCS7));
            }
        }
    }
}
