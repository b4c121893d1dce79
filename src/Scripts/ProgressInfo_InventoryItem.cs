/*
 * Holds an equipment item's type, database index, level and count, all private.
 */
using UnityEngine;

public class ProgressInfo_InventoryItem
{
	ProgressEquipType type;
	int dbIndex;
	int level;
	int count;
}
