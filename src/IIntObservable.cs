/*
 * Exposes a readable int and lets callers register callbacks that take an int.
 */
using UnityEngine;
using System;

public interface IIntObservable {
	int Get();
	void addObserver(Action<int> act);
}
