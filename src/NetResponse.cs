/*
 * Result fields for one request: code, body and SpanTime.
 */
using System;

public class NetResponse {
    public Int32 Code;
    public String Body;
    public Int32 SpanTime;
}
