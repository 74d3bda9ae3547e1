// Stand-in for Unity's navigation agent: no navigation mesh, it walks straight to its destination.
namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;

		internal Vector3? _destination;

		public bool SetDestination(Vector3 target)
		{
			_destination = target;
			return true;
		}

		internal void Step()
		{
			if (!_destination.HasValue || !enabled)
			{
				return;
			}
			Vector3 toTarget = _destination.Value - transform.position;
			float stepLength = speed * Time.deltaTime;
			transform.position = toTarget.magnitude <= stepLength ? _destination.Value : transform.position + toTarget.normalized * stepLength;
		}
	}
}
