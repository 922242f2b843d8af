/*
 * Payload type with no fields and no message name; SystemMessageTypes registers it first.
 */
using Newtonsoft.Json;
using MediaEngine.RMEP;
using MediaEngine.Model;

namespace MediaEngine.Model
{
	[RmepPayload]
	internal class EmptyPayload
	{

	}
}
