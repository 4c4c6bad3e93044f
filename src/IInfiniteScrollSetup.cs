/*
 * Declares two hooks: one called after item setup, one to update a given GameObject with an
 * integer count.
 */
using UnityEngine;

public interface IInfiniteScrollSetup{
	void OnPostSetupItems ();
	void OnUpdateItem (int itemCount, GameObject obj);
}
