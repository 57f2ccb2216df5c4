using System;

/// <summary>Reads member summaries from a .NET XML documentation file.</summary>
public class XMLDocParser : MarshalByRefObject
{
	public string Query(string xmlFile, IntPtr member) { throw new NotImplementedException("issue 13"); }
}
