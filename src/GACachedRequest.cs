/*
 * Holds a request body with its creation time in DateTime ticks, and reports its age in
 * milliseconds or both values as strings.
 */
using System;
using System.Collections.Generic;

public class GACachedRequest
{
	private long _TimeCreated;
	private string _RequestBody;

	public GACachedRequest()
	{
	}

	public GACachedRequest(string body, long ticks)
	{
		_RequestBody = body;
		_TimeCreated = ticks;
	}

	public long TimeCreated
	{
		get
		{
			return _TimeCreated; 
		}
		set
		{
			_TimeCreated = value;
		}
	}

	public string RequestBody
	{
		get
		{
			return _RequestBody;
		}
		set
		{
			_RequestBody = value;
		}
	}

	public string Delay
	{
		get
		{
			// Ticks read as a DateTime and compared to local now; 1.5 s old gives "1500".
			DateTime created = new DateTime(TimeCreated);
			double delay = DateTime.Now.Subtract(created).TotalMilliseconds;
			return Convert.ToInt64(delay).ToString();
		}
	}

	public List<string> DataForJSON
	{
		get
		{
			var data = new List<string>();
			data.Add(RequestBody);
			data.Add(TimeCreated.ToString());
			return data;
		}
	}
}
