/// <summary>
/// Wraps an int so memory holds only its keyed UTF-16 bytes and checksum from SecurityData.Encrypt;
/// each read decodes and parses them.
/// </summary>
public class Sint
{
	public int orgValue;
	public int sum;
	public byte[] _value;
	
	public Sint(int v)
	{
		_value = SecurityData.Encrypt(v.ToString(),ref sum);
	}
	
	public override string ToString ()
	{					
		return string.Format(""+(int)this); 			
	}
	
	public static implicit operator Sint(int v)
	{
		return new Sint(v);
	}
	
	public static implicit operator int(Sint sValue)
	{		
		// A failed checksum makes Decrypt return "0", so the value reads as 0.
		return int.Parse(SecurityData.Decrypt(sValue._value,sValue.sum));
	}
	
	public static Sint operator ++(Sint s1) 
	{
		// Returns a new instance encoded afresh; the operand's own bytes are left as they were.
		return s1 = (Sint)( ((int)s1) + 1 );
	}

	public static Sint operator --(Sint s1) 
	{
		return s1 = (Sint)( ((int)s1) - 1 );
	}
	
	public static bool operator ==(Sint s1,Sint s2)
	{			
		if((object)s1 == null || (object)s2 == null) return (object)s1 == (object)s2;
		return (((int)s1) == ((int)s2));		
	}
	
	public static bool operator !=(Sint s1,Sint s2)
	{			
		if((object)s1 == null || (object)s2 == null) return (object)s1 != (object)s2;
		return (((int)s1) != ((int)s2));		
	}
}
