/*
 * Gives CharacterLevel an ordering: ascending by level, with ties broken by index.
 */
using UnityEngine;
using System;

public class CharacterLevel:IComparable
{
	public int index;
	public int level;

	public CharacterLevel(int _index, int _level)
	{
		index = _index;
		level = _level;
	}

	public int CompareTo(object obj)
	{
		if (obj is CharacterLevel) 
		{
			if( this.level == (obj as CharacterLevel).level)
			{
				return index.CompareTo ( (obj as CharacterLevel).index  );
			}
			
			return level.CompareTo ( (obj as CharacterLevel).level  );
		}
		
		// Comparing against anything but a CharacterLevel, null included, throws
		// ArgumentException.
		throw new ArgumentException("Object is not a User");
	}
}
