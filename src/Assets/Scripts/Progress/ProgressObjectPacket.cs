/*
 * Plain data shapes with public auto properties for oparts progress, server replies, user
 * identity, and in-app purchase payload, receipt and item-request messages. Each has a
 * parameterless constructor, and most override ToString with a labeled field dump.
 * DBArrayOfEventFrame wraps an EventFrame array in a Serializable class.
 */
using System;

public class ProgressOpartsPacket 
{
	public int 		index 	{get;set;}
	public int 		level 	{get;set;}
	
	public ProgressOpartsPacket ()
	{

	}
} 

public class YTopPacket
{
	public string	result 	{get;set;}
	public string	code	{get;set;}
	public string	message	{get;set;}
	
	public YTopPacket()
	{
	}

	public override string ToString ()
	{
		return string.Format ("[YTopPacket: result={0}, code={1}, message={2}]", result, code, message);
	}
}

public class MakePayloadPacket
{
	public string	productid {get;set;}
	
	public MakePayloadPacket()
	{
	}
	
	/// <summary>
	/// The label reads ProductIDPacket, not the class name, so logs show that text.
	/// </summary>
	public override string ToString ()
	{
		return string.Format ("[ProductIDPacket: productid={0}]", productid);
	}
}

public class RecvSigniturePacket
{
	public string	status {get;set;}
	public string	developerPayload {get;set;}
	
	public RecvSigniturePacket()
	{
	}
	
	public override string ToString ()
	{
		return string.Format ("[RecvSigniturePacket: status={0}, developerPayload={1}]", status, developerPayload);
	}
}


/// <summary>
/// Field names follow the Google Play purchase data keys; purchaseTime is a long and purchaseState
/// an int.
/// </summary>
public class GoogleReceiptsPacket
{
	public string orderId {get;set;}
	public string packageName {get;set;}
	public string productId {get;set;}
	public long purchaseTime {get;set;}
	public int purchaseState {get;set;}
	public string developerPayload {get;set;}
	public string purchaseToken {get;set;}
	
	public GoogleReceiptsPacket()
	{
	}
	
	public override string ToString ()
	{
		return string.Format ("[GoogleReceiptsPacket: orderId={0}, packageName={1}, productId={2}, purchaseTime={3}, purchaseState={4}, developerPayload={5}, purchaseToken={6}]", orderId, packageName, productId, purchaseTime, purchaseState, developerPayload, purchaseToken);
	}
}

/// <summary>
/// Has no ToString override, so logging it shows only the type name.
/// </summary>
public class AppleReceiptsPacket
{
	public string	productid {get;set;}
	public string	token {get;set;}	
}

public class CheckPayloadPacket
{
	public string	productid {get;set;}
	public string	payload {get;set;}
	
	public CheckPayloadPacket()
	{
	}
	
	public override string ToString ()
	{
		return string.Format ("[CheckPayloadPacket: productid={0}, payload={1}]", productid, payload);
	}
}

/// <summary>
/// Carries product id, payload, token and user id together in one request.
/// </summary>
public class RequestItemPacket
{
	public string	productid	{get;set;}
	public string	payload		{get;set;}
	public string	token		{get;set;}
	public string	userid		{get;set;}
	
	public RequestItemPacket()
	{
	}
	
	public override string ToString ()
	{
		return string.Format ("[RequestItemPacket: productid={0}, payload={1}, token={2}, userid={3}]", productid, payload, token, userid);
	}
}

public class UserKeyPacket
{
	public string	userkey {get;set;}
	
	public UserKeyPacket()
	{
	}
	
	public override string ToString ()
	{
		return string.Format ("[UserKeyPacket: userkey={0}]", userkey);
	}
}

public class UserIDPacket
{
	public string	userid {get;set;}
	
	public UserIDPacket()
	{
	}
	
	public override string ToString ()
	{
		return string.Format ("[UserIDPacket: userid={0}]", userid);
	}
}

/// <summary>
/// Unlike the packets above, it uses a public field, which Unity's serializer can read; auto
/// properties are skipped by that serializer.
/// </summary>
[Serializable]
public class DBArrayOfEventFrame
{
	public EventFrame[] eventTrack;
}
