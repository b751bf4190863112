/*
 * Serializable data-contract classes for test definitions. Each ATPTest names a cutlist, a
 * strategy and a machine definition. ATPTestState holds an AtpTestCollection, and each ATPTests
 * item in it wraps a single ATPTest.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace FENROVAN.AT
{
	[DataContract]
	public class ATPTest
	{
		/// <summary>
		/// Each of the three names starts empty rather than null.
		/// </summary>
		public ATPTest()
		{
			this.Cutlist = string.Empty;
            this.Strategy = string.Empty;
			this.MachineDef = string.Empty;
		}
		
		[XmlElement(ElementName="Cutlist")]
		[DataMember]
		public string Cutlist { get; set; }

        [XmlElement(ElementName = "Strategy")]
        [DataMember]
        public string Strategy { get; set; }

        [XmlElement(ElementName="MachineDef")]
        [DataMember]
		public string MachineDef { get; set; }
	}

	/// <summary>
	/// The items are the ATPTests wrappers, not ATPTest itself.
	/// </summary>
	[ComVisible(false)]
	public class AtpTestCollection : System.Collections.ObjectModel.Collection<ATPTests>
	{
	}	

	
	[DataContract]
	public class ATPTests
	{
		public ATPTests()
		{
			this.Test = new ATPTest();
		}

		[DataMember]
		public ATPTest Test { get; set; }
	}


	[DataContract]
	public class ATPTestState
	{
		public ATPTestState()
		{
			this.ATPTests = new AtpTestCollection();
		}
		
		[DataMember]
		public AtpTestCollection ATPTests { get; set; }
	}
}
