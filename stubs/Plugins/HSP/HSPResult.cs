// Stand-in for the LINE platform SDK: the result of a request (code 0 is success).
public class HSPResult
{
    int code;

    public HSPResult(int resultCode)
    {
        code = resultCode;
    }

    public bool IsSuccess()
    {
        return code == 0;
    }

    public int GetCode()
    {
        return code;
    }

    public string GetDetail()
    {
        return code == 0 ? "success" : "error 0x" + code.ToString("X");
    }
}
