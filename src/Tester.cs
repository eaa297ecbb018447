/*
 * Pops every listed symbol once without force.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tester : MonoBehaviour 
{
	public List<Symbol> mSymbols;

	public void PopSymbols()
	{
		foreach( Symbol symbol in mSymbols )
		{
			symbol.Pop();
		}
	}
}
