/*
 * Plain data record whose five public fields BugReporter serializes to XML.
 */
using UnityEngine;
using System.Xml.Serialization;

public class Raport{
	public int bugID;
	public string name;
	public string model;
	public string systemName;
	public string systemVersion;
}
