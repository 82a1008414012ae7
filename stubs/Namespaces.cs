// Stand-in for the GeneXus runtime's namespaces that src/ imports and uses nothing from. An empty
// namespace exists only in its own compilation, so src/ compiles this file itself.
namespace GeneXus.Data.NTier.ADO {
}
namespace GeneXus.Reorganization {
}
namespace GeneXus.Http.Server {
}
