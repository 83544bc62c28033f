namespace CyvaNo.OfficeServices
{
	/// <summary>
	/// A delegate that the calle can receive
	/// when report is running
	/// </summary>
	public delegate void ReportProcessingHandler(int processed,string msg) ;
	/// <summary>
	/// A common interface for report object It declare the prototype of 
	/// those functions that the multi-report object should be implemented
	/// </summary>
	public interface IExcelReport
	{
		/// <summary>
		/// A function that is intened to notify the outer application that
		/// how many jobs the report agent has been processed and some information
		/// about the report
		/// </summary>
		event ReportProcessingHandler     Processing;
		/// <summary>
		/// Build the object connection to the ReportObjectsManager
		/// </summary>
		/// <param name="rom">A object's pointer to <c>ReportObjectsManager</c> </param>
		void Attach(ReportObjectsManager rom);
		/// <summary>
		/// Destroy the connection to the <c>ReportObjectsManager</c>
		/// </summary>
		void Detach();
		/// <summary>
		/// Freze the ReportObject,we do not connect to the <c>ReportObjectsManager</c> any more
		/// </summary>
		void Freeze();
		/// <summary>
		/// Configure the config data into the ReportObjectManager for that the manager can
		/// build the report
		/// </summary>
		/// <param name="data">The report's data</param>
		/// <param name="param">Can be used for purpose</param>
		/// <param name="config">Profile description about how the report is formatted</param>
		void Configure(object data,object param,object config);
		/// <summary>
		/// Export the report
		/// </summary>
		/// <returns></returns>
		bool Export();
		/// <summary>
		/// Destroy the report object
		/// </summary>
		void Destroy();

		/// <summary>
		/// Create the report's object instance and the Excel instance
		/// the report object need.
		/// </summary>
		/// <param name="o">If the value of o is the pointer to ReportObjectsManager
		/// ,we will build up from this object's workbooks,otherwise we will create a new
		/// workbooks to build excel instance and do the other operations</param>
		/// <returns></returns>
		bool Create(object o);		
	}
}
