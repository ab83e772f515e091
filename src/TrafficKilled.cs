using UnityEngine;
using UnityEngine.AI;

public class TrafficKilled : MonoBehaviour
{
	public NavMeshAgent EnemyNavController; 
	public GameObject EnemyNMObject; 
	public Animator animTriger;
	public GameObject Cube1;
	// Use this for initialization
	void Start ()
	{
		// The destination is set once, from where EnemyNMObject stands at start. Later movement of
		// that object is not followed.
		EnemyNavController.destination =EnemyNMObject.transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (EnemyNavController.remainingDistance <=0) 
		{
		}
	}


}
