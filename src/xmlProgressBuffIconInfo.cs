/*
 * Four public fields that link icon_name to a type and type_index.
 */
using UnityEngine;

public class xmlProgressBuffIconInfo
{
    public int index;
    public string type;
    public int type_index;
    public string icon_name;
}
