/// <summary>
/// Wraps a long so memory holds only its keyed UTF-16 bytes and checksum from SecurityData.Encrypt,
/// decoded and parsed on each read.
/// </summary>
public class Slong
{
	public long orgValue;
	public int sum;
	public byte[] _value;
	
	public Slong(long v)
	{
		_value = SecurityData.Encrypt(v.ToString(),ref sum);
	}
	
	public override string ToString ()
	{					
		return string.Format(""+(long)this); 			
	}
	
	public static implicit operator Slong(long v)
	{
		return new Slong(v);
	}
	
	public static implicit operator long(Slong sValue)
	{		
		// A failed checksum makes Decrypt return "0", so the value reads as 0L.
		return long.Parse(SecurityData.Decrypt(sValue._value,sValue.sum));
	}
	
	public static Slong operator ++(Slong s1) 
	{
		// In the default unchecked context long.MaxValue + 1 wraps to long.MinValue before
		// re-encoding.
		return s1 = (Slong)( ((long)s1) + 1L );
	}

	public static Slong operator --(Slong s1) 
	{
		return s1 = (Slong)( ((long)s1) - 1L );
	}
	
	public static bool operator ==(Slong s1,Slong s2)
	{			
		if((object)s1 == null || (object)s2 == null) return (object)s1 == (object)s2;
		return (((long)s1) == ((long)s2));		
	}
	
	public static bool operator !=(Slong s1,Slong s2)
	{			
		if((object)s1 == null || (object)s2 == null) return (object)s1 != (object)s2;
		return (((long)s1) != ((long)s2));		
	}
}
