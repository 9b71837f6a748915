using System;
using System.IO;

namespace ComponentAce.Compression.Libs.zlib
{
	///<summary>
	/// This class describes a Zip specific exception.
	///
	/// <p>
	/// The ZStreamException class is used to report Zip specific problems
	/// that occured during compression / decompression.
	/// </p>
	///
	/// <p>
	/// It derives from <code>IOException</code> because it is an I/O
	/// exception. It does not provide additional functionality, though.
	/// </p>
	/// </summary>
	public class ZStreamException: System.IO.IOException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ComponentAce.Compression.Libs.zlib.ZStreamException"/> class.
		/// </summary>
		public ZStreamException() : base()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="ComponentAce.Compression.Libs.zlib.ZStreamException"/> class.
		/// </summary>
		/// <param name="s">The message of the exception.</param>
		public ZStreamException(String s) : base(s)
		{}
	}
}
