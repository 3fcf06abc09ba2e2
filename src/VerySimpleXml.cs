/*
 * Static helpers that build open and close tags, with optional tab indentation, and that pull out
 * the text between a tag pair on one line.
 */
using System;
using System.Xml.Serialization;

public class VerySimpleXml
{
	public VerySimpleXml ()
	{
	}
	public static string Indent(int num){
		string indent = "\t";
		// One tab a level, so 1 gives 1 tab and 3 gives 3. Zero or less gives 1.
		for (int i = 0; i < num-1; ++i){
			indent = indent + "\t";
		}
		return indent;
	}
	
	public static string StartNode (string nodeName){
		return "<" + nodeName + ">";
	}
	
	public static string StartNode (string nodeName, int indent){
		return Indent(indent) + StartNode(nodeName);
	}
	
	public static string EndNode (string nodeName){
		return "</" + nodeName + ">";
	}
	
	public static string EndNode (string nodeName, int indent){
		return Indent(indent) + EndNode(nodeName);
	}
	
	public static string NodeValue(string line, string nodeName){
		string start = StartNode(nodeName);
		string end = EndNode(nodeName);
		// For example, with the line "\t<id>7</id>" and the node "id": the start tag is at 1, plus
		// 4 gives 5, the end tag is at 6, the length is 1, and the result is "7". Only the first
		// pair counts.
		int startIndex = line.IndexOf(start) + start.Length;
		int length = line.IndexOf(end) - startIndex;
		return line.Substring(startIndex, length);
	}
}
