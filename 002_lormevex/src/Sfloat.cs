/// <summary>
/// Wraps a float so memory holds only its keyed UTF-16 bytes and checksum from
/// SecurityData.Encrypt, decoding them again on every read through the implicit float conversion;
/// arithmetic and comparisons all go through that decode.
/// </summary>
public class Sfloat
{
	public float orgValue;
	public int sum;
	public byte[] _value;
	
	public Sfloat(float v)
	{
		// The "R" round-trip format lets float.Parse rebuild exactly the same value.
		_value = SecurityData.Encrypt(v.ToString("R"),ref sum);
	}
	
	public override string ToString ()
	{	
		return string.Format(""+(float)this); 			
	}
	
	public static implicit operator Sfloat(float v)
	{
		return new Sfloat(v);
	}
	
	public static implicit operator float(Sfloat sValue)
	{		
		return float.Parse(SecurityData.Decrypt(sValue._value,sValue.sum));
	}
	
	public static Sfloat operator ++(Sfloat s1) 
	{
		return s1 = (Sfloat)( ((float)s1) + 1 );
	}

	public static Sfloat operator --(Sfloat s1) 
	{
		return s1 = (Sfloat)( ((float)s1) - 1 );
	}
	
	public static bool operator ==(Sfloat s1,Sfloat s2)
	{			
		// Two null references compare equal; a single null compares unequal without decoding
		// anything.
		if((object)s1 == null || (object)s2 == null) return (object)s1 == (object)s2;
		return (((float)s1) == ((float)s2));					
	}
	
	public static bool operator !=(Sfloat s1,Sfloat s2)
	{			
		if((object)s1 == null || (object)s2 == null) return (object)s1 != (object)s2;
		return (((float)s1) != ((float)s2));		
	}
}
