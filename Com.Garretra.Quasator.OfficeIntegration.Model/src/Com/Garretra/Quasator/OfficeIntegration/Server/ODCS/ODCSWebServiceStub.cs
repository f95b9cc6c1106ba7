/*
 * Implements ODCSWebService over a local file named at construction: each executeCubeQuery call
 * opens a LocalDataManager on that file and reads the entry keyed "QueryResult_" followed by in0.
 */
using System;
using Com.Garretra.Quasator.OfficeIntegration.Model;

namespace Com.Garretra.Quasator.OfficeIntegration.Server.ODCS {
	public class ODCSWebServiceStub : ODCSWebService {
		string _filename;
		
		public ODCSWebServiceStub(string filename) {
			this._filename = filename;
		}
		
		public QueryResult executeCubeQuery ( int in0 , SingleDimAxis [ ] in1 , ExcelQueryOptions in2 , int [ ] in3 , SecurityDTO in4 ) {
			String result;
			
			LocalDataManager file = new LocalDataManager(this._filename);
			file.read("QueryResult_" + in0, out result);
			
			return null;
		}
	}
}
