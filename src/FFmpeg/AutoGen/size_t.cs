/*
 * A struct named size_t that holds one 32-bit unsigned value; because it is partial, other
 * declarations may add members to it.
 */
using System.Security;
namespace FFmpeg.AutoGen
{
	/// <summary>
	/// size_t
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
	public partial struct size_t
	{
		public uint value ;
	}
			}
