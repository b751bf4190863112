/*
 * Serializable data-contract classes that describe a dump of output files. ATPDump holds a
 * directory, a count and a MastercamFile path list for each kind of file, and the paths of a
 * report XML and a nesting INI file. ATPDumpState holds a collection of ATPDumpInfo, and each of
 * those wraps one ATPDump. The counts are separate members, and nothing here keeps them equal to
 * the lengths of the matching path lists.
 */
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace FENROVAN.AT
{
	[DataContract]
	public class ATPDump
	{
		/// <summary>
		/// Strings start empty and counts start at zero. Only MastercamFile gets an instance here,
		/// so NCIFile, NCFile, BitmapFile and PostErrorFile stay null until they are assigned.
		/// </summary>
		public ATPDump()
		{
			this.DumpDirectory = string.Empty;
			this.MCXFileCount = 0;
			this.NCIFileCount = 0;
			this.NCFileCount = 0;
			this.BitmapFileCount = 0;
			this.PostErroFileCount = 0;
			this.ReportXmlFilePath = string.Empty;
			this.NestingINIFilePath = string.Empty;
			this.MastercamFile = new MastercamFile();
		}


		[DataMember]
		public string DumpDirectory { get; set; }
		
		[DataMember]
		public int MCXFileCount { get; set; }

		[DataMember]
		public MastercamFile MastercamFile { get; set; }
		
        [DataMember]
        public int NCIFileCount { get; set; }

        [DataMember]
        public MastercamFile NCIFile { get; set; }

        [DataMember]
        public int NCFileCount { get; set; }

        [DataMember]
        public MastercamFile NCFile { get; set; }

        [DataMember]
        public int BitmapFileCount { get; set; }

        [DataMember]
        public MastercamFile BitmapFile { get; set; }

        [DataMember]
        public int PostErroFileCount { get; set; }

        [DataMember]
        public MastercamFile PostErrorFile { get; set; }

        [DataMember]
        public string ReportXmlFilePath { get; set; }

        [DataMember]
        public string NestingINIFilePath { get; set; }
    }		
		
	public class ATPDumpInfo
	{
		public ATPDumpInfo()
		{
			this.Dump = new ATPDump();
		}
		
		[DataMember]
		public ATPDump Dump { get; set; }
	}

	[ComVisible(false)]
	public class AtpDumpCollection : System.Collections.ObjectModel.Collection<ATPDumpInfo>
	{
	}

	[DataContract]
	public class ATPDumpState
	{
		/// <summary>
		/// Starts with an empty collection, so callers can add entries without checking for null.
		/// </summary>
		public ATPDumpState()
		{
			this.ATPDumpInfo = new AtpDumpCollection();
		}

		[DataMember]
		public AtpDumpCollection ATPDumpInfo { get; set; }
	}
}
