/*
 * Moves its object to targetPosition with iTween once OnInitialAnimComplete is called, then
 * destroys the object 0.2 seconds after that move ends.
 */
using System.Collections;
using UnityEngine;

public class CoinMover : MonoBehaviour 
{
	[SerializeField]
	private iTween.EaseType easeType;

	/// <summary>
	/// One table is shared by both tweens and is created in Awake, so no tween may start before
	/// Awake; each method clears it first because Hashtable.Add throws on a duplicate key.
	/// </summary>
	private Hashtable hash ;

	public float coinMoverTime =0.5f;

	public Vector3 targetPosition = Vector3.zero;

	void Awake()
	{
		this.hash = new Hashtable();
	}

	public void OnInitialAnimComplete()
	{
		CoinMoveToTarget();
	}

	private void CoinMoveToTarget()
	{
		this.hash.Clear();
		this.hash.Add("position",targetPosition);
		this.hash.Add("time",coinMoverTime);
		this.hash.Add("easetype",this.easeType);
		// iTween invokes this method by name on the same object when the move finishes.
		this.hash.Add("oncomplete","OnAnimationComplete");

		iTween.MoveTo(this.gameObject,this.hash);
	}

	private void ScalePingPong()
	{
		this.hash.Clear();
		this.hash.Add("scale",Vector3.one*2);
		this.hash.Add("time",coinMoverTime/2);
		this.hash.Add("looptype",iTween.LoopType.pingPong);
		this.hash.Add("easetype",this.easeType);

		iTween.ScaleTo(this.gameObject,this.hash);

	}

	private void OnAnimationComplete()
	{
		Destroy(this.gameObject,0.2f);
	}
}
