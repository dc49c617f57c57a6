/*
 * Unity property attribute that stores one read-only text string, set once by its constructor.
 */
using UnityEngine; 

public class TooltipAttribute : PropertyAttribute
{
	public readonly string text;
	public TooltipAttribute(string text) { this.text = text; }
}
