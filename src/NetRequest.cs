/*
 * Plain request data for NetCallable: an address, a numeric code, the body and some flags. The
 * getters return the fields, and GetCodeCMD returns the code as decimal text, so Code 1001 gives
 * "1001".
 */
using System;

public class NetRequest {
    public String IP;
    public Int32 Port;
    public Int32 Code;
    public String Body;
    public bool IsAsync;
    public bool Develop;
    public bool RequestZip;
    public bool ResponseZip;

    public bool IsDevelop() {
        return this.Develop;
    }

    public String GetCodeCMD() {
        return this.Code.ToString();
    }

    public bool IsRequestZip() {
        return this.RequestZip;
    }

    public bool IsResponseZip() {
        return this.ResponseZip;
    }
}
