/*
 * Tree node contract with a name, a parent and children, plus an event reporting which node
 * changed and the NodeChangeKind of change.
 */
using System;
using System.Collections.Generic;

namespace Midetia.Types
{
	public enum NodeChangeKind
	{
		NodeAdded = 1,
		NodeRemoved = 2,
		NodeModified = 3,
		NodeTypeModified = 4,
	}

	public interface INode
	{
		string Name { get; }
		INode Parent { get; }
		IEnumerable<INode> Children { get; }
		event Action<INode,NodeChangeKind> NodeChanged;
	}
}
