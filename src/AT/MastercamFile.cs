/*
 * A serializable list of file paths, which starts empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FENROVAN.AT
{
	[DataContract]
	public class MastercamFile
	{
		public MastercamFile()
		{
			this.FilePath = new List<string>();
		}
		
		[DataMember]
		public IList<string> FilePath { get; set; }
	}
}
