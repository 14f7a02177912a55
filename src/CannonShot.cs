/*
 * Holds one shot's outcome in read-only fields: hit, distance, score and category. The shorter
 * constructors chain to the full one with zeros, so CannonShot(true) is a hit with zero distance,
 * score and category.
 */
using UnityEngine;


public class CannonShot  {
	
	public readonly bool hitTarget;
	public readonly int score;
	public readonly float distance;
	public readonly int category;
	
	
	public CannonShot(bool _hitTarget, float _distance, int _score, int _category) {
		hitTarget = _hitTarget;
		distance = _distance;
		score = _score;
		category = _category;
	}
	
	public CannonShot(bool _hitTarget, float _distance, int _score) : 
		this(_hitTarget, _distance, _score, 0) {
	}	
	
	public CannonShot(bool _hitTarget, float _distance) :
		this(_hitTarget, _distance, 0) {
	}
	
	public CannonShot(bool _hitTarget) : 
		this( _hitTarget, 0f) {
	}
	
	

}
