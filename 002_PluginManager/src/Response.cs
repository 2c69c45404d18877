/*
 * Names the numeric listener types and the JSON field keys that SDKUnityCallbackListener reads
 * from native callback messages.
 */
using UnityEngine;
/**
 * Base Response Protocol.
 */
public class Response
{
    /// <summary>
    /// Compared against the parsed "type" field.
    /// </summary>
    public static long LISTENER_TYPE_INIT = 100;
    public static long LISTENER_TYPE_PAY = 101;
    public static long LISTENER_TYPE_EXIT = 102;
    public static string CODE = "code";
    public static string STATUS = "status";
    public static string MESSAGE = "message";
    public static string TYPE = "type";
    public static string DATA = "data";
    public static string TRADEID = "tradeId";


}
