/*
 * Pairs an error's display text with an integer level, both public.
 */
namespace lormevex
{
	public class ErrMsg
	{
		public int errlevel;

		public string msg = string.Empty;
        
		public ErrMsg(string _msg, int level)
		{
			this.msg = _msg;
			this.errlevel = level;
		}
	}
}
