// Stand-in for the GeneXus runtime's procedure base class: the members that the generated
// procedures in src/ use.
using GeneXus.Application;
namespace GeneXus.Procedure {
	public abstract class GXProcedure
	{
		protected IGxContext context ;
		protected bool IsMain ;

		public abstract void initialize( ) ;

		protected void exitApplication( )
		{
			// Nothing is left to release here: cleanup has already closed what the procedure owns.
		}
	}
}
