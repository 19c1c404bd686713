/*
 * Declares the reset hooks an object gets when stored in or taken from a pool.
 */
using UnityEngine;

/// <summary>
/// Implemented by things that need to get reset when they're put back into or pulled back out of a pool
/// </summary>
public interface IPoolable
{
	void re_pooled();
	void re_spawned();
}
