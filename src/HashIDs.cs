/*
 * Caches the integer hashes of the runner's Animator parameter names in Awake, so other scripts
 * can set those parameters without hashing strings every frame.
 */
using UnityEngine;

public class Nullable
{
	/// <summary>
	/// Lets a Nullable reference stand directly in a condition, true whenever it is not null.
	/// </summary>
	public static implicit operator bool(Nullable o)
	{
		return o != null;
	}
}

public class HashIDs : MonoBehaviour
{
	public int speed;
	public int sliding;
	public int dashing;
	public int dead;
	public int sideSpeed;
	public int jumping;
	public int randomNum;
	public int sideStepping;
	public int flyingDisk;
	public int babyCart;

	/// <summary>
	/// Unity runs every Awake before any Start, so these hashes are filled before other scripts
	/// read them in Start.
	/// </summary>
	void Awake ()
	{

		speed = Animator.StringToHash ("Speed");
		sliding = Animator.StringToHash ("Sliding");
		dashing = Animator.StringToHash ("Dashing");
		dead = Animator.StringToHash ("Dead");
		sideSpeed = Animator.StringToHash ("SideSpeed");
		jumping = Animator.StringToHash ("Jumping");
		randomNum = Animator.StringToHash ("RandomNum");
		sideStepping = Animator.StringToHash ("SideStepping");
		flyingDisk = Animator.StringToHash ("FlyingDisk");
		babyCart = Animator.StringToHash ("BabyCart");
	}
}
