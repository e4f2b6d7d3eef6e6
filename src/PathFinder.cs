/*
 * Steers an actor toward a point or a followed transform across the node graph held by AStarLite.
 * While a follow target is set, Update rebuilds a list of waypoint positions at randomized
 * intervals. The list runs from a node near the actor to the node nearest the target, with the
 * target itself appended last. PathMove goes straight for the target when the way is clear, and
 * otherwise drops reached waypoints and heads for the first remaining one. Each step direction
 * comes from GetBestMoveDirection, which sidesteps left or right and backs off at a random angle
 * when both sides are blocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathFinder : MonoBehaviour
{
		private RNRActor _actor;
		/// <summary>
		/// Layer 2 is Unity's built-in Ignore Raycast layer. Casting methods put the object on it
		/// for their casts and then restore the original layer.
		/// </summary>
		private int _ignoreRaycastLayer = 2;
		/// <summary>
		/// When true, the next avoidance test tries the right-hand perpendicular first. It becomes
		/// true only after the right side was chosen.
		/// </summary>
		private bool _isFavorLeft = false;

		private float _pathTimer = 0.0f;
		/// <summary>
		/// Starts at zero, so with a follow target the first rebuild happens once the timer has
		/// accumulated any time.
		/// </summary>
		private float _pathRecalculateInterval;

		private Vector3 _movement = Vector3.zero;
		private List<Vector3> _path = new List<Vector3>();

		private Transform _followTarget;
		private Rigidbody _rigidBody;
		private Transform _transform;

		public LayerMask PathfindingMask;
		/// <summary>
		/// Vector3.zero is treated as "no point target" by GetClosestVisibleNode.
		/// </summary>
		public Vector3 _moveTarget = Vector3.zero;

		public float MinRecalculateInterval = 0.2f;
		public float MaxRecalculateInterval = 0.4f;
		public float BackstepVariance = 30.0f;
		public float PathReachedDistance = 0.1f;

		public List<Vector3> Path {
				get { return _path; }
		}

		private void Start()
		{
				_rigidBody = rigidbody;
				_actor = GetComponent<RNRActor>();
				_transform = transform;
		}

		private void OnEnable()
		{
				if (_followTarget != null) {
						RecalculatePath();
				}
		}
		
		public PathNodeLite GetClosestVisibleNode()
		{
				List<PathNodeLite> visibleNodes = new List<PathNodeLite>();
				PathNodeLite closestNode = null;
				float closestDist = float.PositiveInfinity;
				
				for (int i = 0; i < AStarLite.Instance.PathNodeNetwork.Length; ++i) {
						PathNodeLite node = AStarLite.Instance.PathNodeNetwork[i];
						Vector3 nodeDirection = node.Position - _actor.VisualCenter.position;
						float nodeDistance = nodeDirection.magnitude;

						RaycastHit hitResult;
						// A node is visible when it is within 10 units and a sphere of the actor's
						// radius reaches it unobstructed. Only non-visible nodes feed the running
						// nearest-node fallback.
						if (nodeDistance < 10.0f && !Physics.SphereCast(_actor.VisualCenter.position, _actor.Radius, nodeDirection, out hitResult, nodeDistance, (int)PathfindingMask)) {
								visibleNodes.Add(node);
						} else if (nodeDistance < closestDist) {
								closestNode = node;
								closestDist = nodeDistance;
						}
				}
				
				// If no node is visible, the nearest distant or blocked node is returned, and null
				// only when the network is empty.
				if (visibleNodes.Count > 0) {
						if (_moveTarget != Vector3.zero) {
								closestDist = float.PositiveInfinity;
								for (int j = 0; j < visibleNodes.Count; ++j) {
										PathNodeLite node = visibleNodes[j];
										// Measured in the XY plane, ignoring z.
										float dist = Vector2.Distance(_actor.VisualCenter.position, node.Position);
										if (dist < closestDist) {
												closestNode = node;
												closestDist = dist;
										}
								}
						} else {
								// With no point target the choice is delegated to AStarLite, which
								// may return a node outside the visible set.
								closestNode = AStarLite.Instance.GetClosestNode(_actor.VisualCenter.position);
						}
				}
				
				return closestNode;
		}
		
		public PathNodeLite GetClosestNode(Transform aTransform, bool aIsCheckLOS)
		{
				return GetClosestNode(aTransform.position, aIsCheckLOS);
		}
		
		public PathNodeLite GetClosestNode(Vector3 aPosition, bool aIsCheckLOS)
		{
				return AStarLite.Instance.GetClosestNode(aPosition, aIsCheckLOS);
		}

		/// <summary>
		/// Finds the nearest node a sphere of aRadius can reach from the object's position. The
		/// cast runs only for nodes nearer than the current best, so farther nodes cost no physics
		/// query. Returns null if none is reachable.
		/// </summary>
		public PathNodeLite GetClosestClearPathNode(float aRadius)
		{
				float closestDist = Mathf.Infinity;
				PathNodeLite closestNode = null;
				int origLayer = gameObject.layer;
				gameObject.layer = _ignoreRaycastLayer;
				
				for (int i = 0; i < AStarLite.Instance.PathNodeNetwork.Length; ++i) {
						PathNodeLite node = AStarLite.Instance.PathNodeNetwork[i];
						float dist = Vector3.Distance (_transform.position, node.Position);

						if (dist < closestDist) {
								Ray nodeRay = new Ray(_transform.position, node.Position - _transform.position);
								if (!Physics.SphereCast(nodeRay, aRadius, dist, PathfindingMask.value)) {
										closestNode = node;
										closestDist = dist;
								}
						}
				}
				
				gameObject.layer = origLayer;
				return closestNode;
		}

		/// <summary>
		/// True when nothing on the mask lies between the two positions, or when the first thing
		/// hit is aTransform itself. Measures from transform.position, not the visual center.
		/// </summary>
		public bool HasClearSightLine(Transform aTransform)
		{
				RaycastHit hit;
				
				if (Physics.Linecast(transform.position, aTransform.position, out hit, PathfindingMask.value)) {
						// check if it's the same transform
						if (hit.transform == aTransform) {
								return true;
						}
				} else {
						return true;
				}
				
				return false;
		}

		public bool HasClearPath(Transform aTransform, float aRadius)
		{
				Vector3 direction = (aTransform.position - _actor.VisualCenter.position).normalized;
				Ray ray = new Ray(_actor.VisualCenter.position + (direction * aRadius * aRadius), direction);
				
				RaycastHit hit;
				// Casts against every layer except those in PathfindingMask. The path counts as
				// clear when nothing is hit or the first hit shares aTransform's tag.
				if (Physics.SphereCast(ray, aRadius, out hit, Vector3.Distance(aTransform.position, _actor.VisualCenter.position), ~PathfindingMask.value)) {

						if (hit.transform.tag == aTransform.tag) {
								return true;
						}
						
						return false;
				}
				
				return true;
		}

		public bool IsClearPath(Vector3 aFrom, Vector3 aTo)
		{
				Vector3 direction = (aTo - aFrom).normalized;
				Ray ray = new Ray(aFrom, direction);
				
				int origLayer = gameObject.layer;
				gameObject.layer = _ignoreRaycastLayer;
				
				RaycastHit raycastHit;
				// The sphere cast and the line cast below both cover the whole span.
				bool hitSphere = Physics.SphereCast(ray, _actor.Radius * 0.9f, out raycastHit, Vector3.Distance(aFrom, aTo), PathfindingMask.value);
				bool hitLine = Physics.Linecast(aFrom, aTo, PathfindingMask.value);
				
				gameObject.layer = origLayer;
				
				return !hitSphere && !hitLine;
		}

		public Vector3 GetAbsoluteDirection(Vector3 aPosition)
		{
				return (aPosition - _actor.VisualCenter.position).normalized;
		}

		public Vector3 GetFuzzyDirection(Vector3 aForward, float aVariance)
		{
				float angle = UnityHelper.Vector2ToAngle (aForward);
				
				// aVariance is the full spread width, so a variance of 30 yields an angle within
				// 15 either side of aForward's angle.
				aVariance /= 2.0f;
				angle = Random.Range (angle - aVariance, angle + aVariance);
				
				return UnityHelper.AngleToXYVector (angle);
		}

		/// <summary>
		/// Returns a unit XY direction toward the target, zero for an actor with no hit points, or
		/// a sidestep or backstep chosen by DetermineAvoidMove when something is directly ahead.
		/// </summary>
		public Vector3 GetBestMoveDirection(Vector3 aTargetPosition, float aMoveSpeed)
		{
				if (_actor.HitPoints <= 0) {
						return Vector3.zero;
				}

				Vector3 forward = new Vector3(aTargetPosition.x - _actor.VisualCenter.position.x, aTargetPosition.y - _actor.VisualCenter.position.y, 0.0f);
				forward = forward.normalized;
				float deltaTime = Time.deltaTime;
				Debug.DrawLine(transform.position, transform.position + forward.normalized * deltaTime, Color.red);
				int origLayer = gameObject.layer;
				gameObject.layer = _ignoreRaycastLayer;
				
				_movement = forward;
				
				RaycastHit hit;
				// The probe length is the frame time itself, for example about 0.016 at 60 frames
				// per second.
				if (Physics.SphereCast(_actor.VisualCenter.position, _actor.Radius, forward, out hit, deltaTime, (int)PathfindingMask))
				{
						// A hit on the player triggers no avoidance, so the actor keeps heading
						// straight at it.
						if (hit.transform.tag != "Player") {
								_movement = DetermineAvoidMove(forward, deltaTime);
						}
				}
				
				gameObject.layer = origLayer;
				
				return _movement;
		}
		
		public void SetMoveTarget(Vector3 aTarget)
		{
				// Setting a fixed point clears the follow target, which stops Update's rebuilds.
				// The stored waypoints stay in _path.
				if (Vector2.Distance(_movement, aTarget) > 0.1f) {
						_moveTarget = aTarget;
						_followTarget = null;
				}
		}

		public void SetMoveTarget(Transform aFollowTarget)
		{
				// Following a transform makes Update rebuild periodically, and each rebuild
				// overwrites _moveTarget with the transform's position.
				_followTarget = aFollowTarget;
		}

		public void PathMove(Vector3 aTargetPosition, float aSpeed)
		{
				Vector3 moveDirection = Vector3.zero;
				
				// The clear-line test and direct steering use _moveTarget. aTargetPosition only
				// serves the arrival test below.
				if (IsClearPath(_actor.VisualCenter.position, _moveTarget)) {
						moveDirection = GetBestMoveDirection(_moveTarget, aSpeed);
				} else {
						if (_path.Count > 0) {
								Vector3 nextNode = _path[0];
								float distance = Vector2.Distance(_actor.VisualCenter.position, nextNode);
								// A waypoint counts as reached within PathReachedDistance, or when
								// speed exceeds the remaining distance, for example speed 3 at
								// distance 2.5. At most one waypoint is dropped per call.
								if (distance < PathReachedDistance || _rigidBody.velocity.magnitude > distance) {
										_path.RemoveAt(0);
								}
						}
					
						if (_path.Count > 0) {
								moveDirection = GetBestMoveDirection(_path[0], aSpeed);
						} else if (Vector2.Distance(_actor.VisualCenter.position, aTargetPosition) > PathReachedDistance) {
								moveDirection = GetBestMoveDirection(_moveTarget, aSpeed);
						}
				}
				
				if (moveDirection != Vector3.zero) {
						_actor.Move (moveDirection);
				}
		}
		
		private void Update()
		{
				if (_followTarget != null) {
						if (_pathTimer > _pathRecalculateInterval) {
								RecalculatePath();
						}
						
						_pathTimer += Time.deltaTime;
				}
		}
		
		private void RecalculatePath()
		{
				_moveTarget = _followTarget.position;
				_path.Clear();
				
				int origLayer = gameObject.layer;
				// The layer switch covers node selection and the A* search, so their casts do not
				// hit the actor itself.
				gameObject.layer = _ignoreRaycastLayer;
				PathNodeLite startNode = GetClosestVisibleNode();
				PathNodeLite endNode = GetClosestNode(_moveTarget, false);
				
				List<PathNodeLite> path = AStarLite.Instance.FindPath(startNode, endNode, _actor.Radius * 0.99f, PathfindingMask, false);
				
				gameObject.layer = origLayer;

				// When FindPath returns null, _path stays empty and PathMove falls back to heading
				// for _moveTarget directly.
				if (path != null) {
						for (int i = 0; i < path.Count; ++i) {
								_path.Add(path[i].Position);
						}
						
						_path.Add(_moveTarget);
				}

				// Each rebuild draws a new interval between MinRecalculateInterval and
				// MaxRecalculateInterval and restarts the timer.
				_pathRecalculateInterval = Random.Range(MinRecalculateInterval, MaxRecalculateInterval);
				_pathTimer = 0.0f;
		}

		private Vector3 DetermineAvoidMove(Vector3 aForward, float aDistance)
		{
				// These are the two XY perpendiculars of aForward. For forward (1,0), left is
				// (0,-1) and right is (0,1).
				Vector3 left = new Vector3(aForward.y, -aForward.x, 0.0f);
				Vector3 right = new Vector3(-aForward.y, aForward.x, 0.0f);
				
				Vector3 favored = Vector3.zero;
				
				if (_isFavorLeft) {
						favored = PerformFavoredDirectionTest(right, left, aDistance);
				} else {
						favored = PerformFavoredDirectionTest(left, right, aDistance);
				}
				
				if (favored == right) {
						_isFavorLeft = true;
				} else {
						_isFavorLeft = false;
				}

				// Both sides are blocked, so the actor backs off in a random direction around the
				// reverse of aForward.
				if (favored == Vector3.zero) {
						return GetFuzzyDirection (-aForward, BackstepVariance);
				}

				return favored;
		}

		/// <summary>
		/// Returns the favored direction if its cast is clear, otherwise the other direction if
		/// clear, otherwise zero.
		/// </summary>
		private Vector3 PerformFavoredDirectionTest(Vector3 aFavoredDirection, Vector3 aOtherDirection, float aDistance)
		{
				RaycastHit hit;
				if(Physics.SphereCast(_actor.VisualCenter.position, _actor.Radius, aFavoredDirection, out hit, aDistance, (int)PathfindingMask)) {
						if (Physics.SphereCast (_actor.VisualCenter.position, _actor.Radius, aOtherDirection, out hit, aDistance, (int)PathfindingMask)) {
								return Vector3.zero;
						} else {
								return aOtherDirection;
						}
				} else {
						return aFavoredDirection;
				}
		}

		/// <summary>
		/// Green shows the last chosen movement. Blue draws the waypoint chain starting from the
		/// actor's visual center.
		/// </summary>
		private void OnDrawGizmos()
		{
				Gizmos.color = Color.green;
				Gizmos.DrawLine (transform.position, transform.position + _movement);

				if (_path.Count > 0) {
						Gizmos.color = Color.blue;
						Vector3 from = _actor.VisualCenter.position;
						for (int i = 0; i < _path.Count; ++i) {
								Vector3 to = _path[i];
								Gizmos.DrawLine(from, to);
								from = to;
				}
				}
		}
}
