/*
 * Defines two node types for the path graph. PathNode is a scene component that caches its
 * transform position, and PathNodeLite is a serializable plain class whose position is set
 * directly. Both store neighbors as integer indices rather than references. Both also carry
 * per-search bookkeeping (parent, closed flag, g, h and f scores) that Reset clears between
 * searches.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathNode : MonoBehaviour
{
		private PathNode _parent;
		private bool _closed;
		private float _gScore;
		private float _hScore;
		private float _FScore;
		private Vector3 _position = Vector3.zero;

		/// <summary>
		/// Neighbors are recorded by this number, so nodes left at the default -1000 cannot be told
		/// apart in Connected.
		/// </summary>
		public int Index = -1000;
		public List<int> Connected = new List<int>();

		public PathNode Parent {
				get { return _parent; }
				set { _parent = value; }
		}
		
		public bool Closed {
				get { return _closed; }
				set { _closed = value; }
		}
		
		public float GScore {
				get { return _gScore; }
				set { _gScore = value; }
		}
		
		public float HScore {
				get { return _hScore; }
				set { _hScore = value; }
		}
		
		public float FScore {
				get { return _FScore; }
				set { _FScore = value; }
		}
		
		public Vector3 Position {
				get { return _position; }
		}

		public void ConnectTo(PathNode aNode)
		{
				// Duplicate indices are ignored, so repeated connects leave a single entry.
				if (!Connected.Contains(aNode.Index)) {
						Connected.Add(aNode.Index);
				}
		}
		
		public void DisconnectFrom(PathNode aNode)
		{
				Connected.Remove(aNode.Index);
		}
		
		/// <summary>
		/// Connects both ways. Each side's duplicate check keeps repeated calls from adding extra
		/// entries.
		/// </summary>
		public void BiDiConnect(PathNode aNode)
		{
				ConnectTo(aNode);
				aNode.ConnectTo(this);
		}
		
		public void BiDiDisconnect(PathNode aNode)
		{
				DisconnectFrom(aNode);
				
				if (aNode != null) {
						aNode.DisconnectFrom(this);
				}
		}
		
		public void ClearConnections()
		{
				Connected.Clear();
		}
		
		/// <summary>
		/// Clears only search state; Connected is left unchanged.
		/// </summary>
		public void Reset()
		{
				Parent = null;
				Closed = false;
				GScore = 0.0f;
				HScore = 0.0f;
				FScore = 0.0f;
		}
		
		/// <summary>
		/// Position is a cached copy, so a node moved after Awake needs this call before searches
		/// see its new place.
		/// </summary>
		public void UpdatePosition()
		{
				_position = transform.position;
		}
		
		private void Awake()
		{
				UpdatePosition();
		}
		
		private void OnDrawGizmos()
		{
				Gizmos.color = Color.red;
				Gizmos.DrawSphere(transform.position, 0.05f);
		}
}

[System.Serializable]
public class PathNodeLite
{
		private PathNodeLite _parent;
		private bool _closed;
		private float _gScore;
		private float _hScore;
		private float _FScore;
		
		/// <summary>
		/// Unlike PathNode, the position is a public serialized field rather than one read from a
		/// transform.
		/// </summary>
		public Vector3 Position = Vector3.zero;
		public int Index = -1000;
		public List<int> Connected = new List<int>();
		
		public PathNodeLite Parent {
				get { return _parent; }
				set { _parent = value; }
		}
		
		public bool Closed {
				get { return _closed; }
				set { _closed = value; }
		}
		
		public float GScore {
				get { return _gScore; }
				set { _gScore = value; }
		}
		
		public float HScore {
				get { return _hScore; }
				set { _hScore = value; }
		}
		
		public float FScore {
				get { return _FScore; }
				set { _FScore = value; }
		}
		
		public void ConnectTo(PathNodeLite aNode)
		{
				if (!Connected.Contains(aNode.Index)) {
						Connected.Add(aNode.Index);
				}
		}
		
		public void DisconnectFrom(PathNodeLite aNode)
		{
				Connected.Remove(aNode.Index);
		}
		
		public void BiDiConnect(PathNodeLite aNode)
		{
				ConnectTo(aNode);
				aNode.ConnectTo(this);
		}
		
		public void BiDiDisconnect(PathNodeLite aNode)
		{
				DisconnectFrom(aNode);
				
				if (aNode != null) {
						aNode.DisconnectFrom(this);
				}
		}
		
		public void ClearConnections()
		{
				Connected.Clear();
		}
		
		public void Reset()
		{
				Parent = null;
				Closed = false;
				GScore = 0.0f;
				HScore = 0.0f;
				FScore = 0.0f;
		}
}
