/*
 * Parses the first argument as a long id, runs chequeoreportes365dias with it and prints the text
 * it returns.
 */
using System;
namespace GeneXus.Programs {
	public class Program
	{
		// Usage: chequeoreportes365dias <EmpresaId>
		public static void Main( string[] args )
		{
			long AV8EmpresaId = long.Parse(args[0]);
			string AV15VarcharControl ;
			new chequeoreportes365dias().execute(ref AV8EmpresaId, out AV15VarcharControl);
			Console.WriteLine(AV15VarcharControl);
		}
	}
}
