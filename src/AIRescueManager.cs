/*
 * Runs a character toward a rescue point and plays Idle otherwise; once the static isFindDino flag
 * is raised, it does this whenever a Dino-tagged object is within 30 units. Touching an object
 * whose name contains Player kills the character, adds score, and destroys it three seconds later.
 */
using UnityEngine;

public class AIRescueManager : MonoBehaviour {

	public bool isMoving;
	/// <summary>
	/// Static, so raising it affects every rescue character at once; Awake clears it again each
	/// time one of these components wakes.
	/// </summary>
	public static bool isFindDino = false;
	public bool IdleAtRescuePoint;

	public bool Death;

	public Transform _player;
	public Transform _rescuePoint;

	public Animator _anim;

	public static AIRescueManager instance;
	// Use this for initialization
	void Awake()
	{
		isFindDino=false;
	}
	void Start () 
	{
	instance=this;
	_anim=GetComponent<Animator>();

	if(!_rescuePoint)
	{
		// Integer Random.Range excludes its upper bound, so this picks Point1, Point2 or Point3.
		string point="Point"+Random.Range(1,4);
		_rescuePoint=GameObject.Find(point).transform ;
		}
	}
	void OnTriggerEnter(Collider  other)
	{
	if(other.name.Contains("Point"))
	{
		_anim.SetTrigger("Hide");
	 
		}
	}
	
	// Update is called once per frame
	void Update () {
	if(_player==null && isFindDino)
	{
		_player=GameObject.FindWithTag("Dino").transform;
		}
	if(isFindDino)
	CheckForDino();
	}

	public void DeathAnim()
	{
	// The Death flag makes repeated hits add PersonCount and score only once.
	if(!Death)
	{
	_anim.SetTrigger("Death");
	Death=true;
	InGameController.instance.PersonCount++;
	InGameController.instance.level_score+=10;

	Invoke("DeadDestroy",3);
	}

	}
	void DeadDestroy()
	{
	Destroy(gameObject);
	}

	void CheckForDino()
	{
	if(Vector3.Distance(transform.position,_player.transform.position)<=30 && !Death )
	{
	PanicMode();

	}
	else{
	_anim.SetTrigger("Idle");
	}
	
	}
	void OnCollisionEnter(Collision other)
	{
	if(other.gameObject.name.Contains("Player"))
	{
		DeathAnim();
		SoundManager.instance.screamSound.Play();
	}
	}
	void PanicMode()
	{

		if(isMoving)
		{
		GetComponent<hoMove>().Stop();
		_anim.SetTrigger("Run");
	// Moves at most 3 units per second, e.g. 0.05 units in a 1/60 s frame.
	transform.position=Vector3.MoveTowards( transform.position,_rescuePoint.position,Time.deltaTime*3);
	transform.LookAt(_rescuePoint);
	}
	else{

	_anim.SetTrigger("Run");
	transform.position=Vector3.MoveTowards( transform.position,_rescuePoint.position,Time.deltaTime*3);
	transform.LookAt(_rescuePoint);
		}
	}
	}
