/*
 * Callback invoked with an ANTLR AST node and that node's parent.
 */
using antlr.collections;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {
    public delegate void TreeWalkNotify( AST currentNode, AST parentOfCurrentNode );
}
