// Stand-ins of two libraries' namespaces: the scripts name them in a using directive and use
// nothing of theirs.
namespace BestHTTP.Extensions { }

namespace ExtraStrings { }
