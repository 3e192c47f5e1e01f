/*
 * Adapts a value-taking IPrinter<T> to the plain IPrinter interface by fixing the value at
 * construction and passing it on every Print call.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
	public class BoundPrinter<T> : IPrinter
	{
		private T m_Value;
		private IPrinter<T> m_Printer;

		public BoundPrinter(T value, IPrinter<T> printer)
		{
			m_Value = value;
			m_Printer = printer;
		}
		#region Implementation of IPrinter

		public IPdfDocument Print(IPrintPageInfo info)
		{
			return m_Printer.Print(m_Value, info);
		}

		#endregion
	}
}
