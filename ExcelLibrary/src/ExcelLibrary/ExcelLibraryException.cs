/*
 * Carries an error message and, optionally, the exception that caused it. The cause is kept in a
 * private field rather than passed to the base class, and is read back through getException.
 */
using System;

namespace ExcelLibrary
{
    public class ExcelLibraryException : Exception
    {
        private System.Exception e;
         
        public ExcelLibraryException(string msg)
            : base(msg)
        {
        }

        public ExcelLibraryException(System.Exception e, string msg)
            : base(msg)
        {
            this.e = e;
        }

        private ExcelLibraryException()
        {
        }

        /// <summary>
        /// Exceptionを取得
        /// </summary>
        /// <returns>Exceptionを返す</returns>
        public Exception getException()
        {
            return this.e;
        }
    }
}
