using System;

/// <summary>Answers an IVI session's I/O resource descriptor from the IVI configuration store.</summary>
public class IviComFinder : MarshalByRefObject
{
	public string GetIOResourceDescriptor(string prefix) { throw new NotImplementedException("issue 12"); }
}
