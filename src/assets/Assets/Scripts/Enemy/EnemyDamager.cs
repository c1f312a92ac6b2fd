using UnityEngine;

/// <summary>
/// Carries only a damage amount; its Start and Update do nothing.
/// </summary>
public class EnemyDamager : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Public, so each instance can set it in the Inspector.
	/// </summary>
	public int damage = 1;
}
