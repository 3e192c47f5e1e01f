/*
 * Prints a value by opening a print scope for it and resolving the IPrinter registered in that
 * scope. That printer runs with the given page info, and the scope is disposed after printing
 * returns.
 */
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing.Printers
{
	public class PrintScopedPrinter<T> : IPrinter<T>
	{
		private IPrintScope<T> m_PrintScope;

		public PrintScopedPrinter(IPrintScope<T> printScope)
		{
			m_PrintScope = printScope;
		}

		#region Implementation of IPrinter<T>

		public IPdfDocument Print(T value, IPrintPageInfo info)
		{
			using (var scope = m_PrintScope.BeginScope(value))
			{
				var printer = scope.Resolve<IPrinter>();
				return printer.Print(info);
			} 
		}

		#endregion
	}
}
