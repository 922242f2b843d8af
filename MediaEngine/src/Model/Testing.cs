/*
 * Exposes three settable attributes and six calls whose availability depends on the connected
 * version. Each is guarded by a CheckVersion call given a pair of version strings, one of which
 * may be null. When CheckVersion returns false, the method throws NotSupportedException before
 * changing a field or sending anything. Otherwise the setters store the value locally and send it
 * with SendRequest. The TestParams methods guard only their optional arguments, so a call that
 * leaves those null goes out regardless of the version check.
 */
using System;

namespace MediaEngine.Model
{
	public class Testing: MediaEngine.RMEP.RmepObject
	{	
		public Testing(Endpoint owner) {
			Owner = owner;
		}
		internal void OnCreated() {
		}
		internal void OnRemoved() {
			RemoveFromGlobalRegistries();
		}
		
		public Endpoint Owner { get; internal set; }
		private string _testAttr1;
		public string TestAttr1 {
			get { return _testAttr1; }
			internal set { _testAttr1 = value; }
		}
		public void SetTestAttr1(string value,
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			// The guard runs first, so on failure the field keeps its old value and no request is
			// sent.
			if (!CheckVersion("1.0", null)) throw new System.NotSupportedException("TestAttr1 is not supported in this version");
			// Stored before sending, so TestAttr1 reads the new value at once, whatever the reply.
			// Unlike the model objects' requests, this one carries no ID, only the value.
			_testAttr1 = value;
			SendRequest(new MediaEngine.Model.TestingMethods.SetTestAttr1 {TestAttr1=value}, onSuccess, onError);
		}
		private string _testAttr2;
		public string TestAttr2 {
			get { return _testAttr2; }
			internal set { _testAttr2 = value; }
		}
		public void SetTestAttr2(string value,
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			if (!CheckVersion(null, "2.0")) throw new System.NotSupportedException("TestAttr2 is not supported in this version");
			_testAttr2 = value;
			SendRequest(new MediaEngine.Model.TestingMethods.SetTestAttr2 {TestAttr2=value}, onSuccess, onError);
		}
		private string _testAttr3;
		public string TestAttr3 {
			get { return _testAttr3; }
			internal set { _testAttr3 = value; }
		}
		public void SetTestAttr3(string value,
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			if (!CheckVersion("1.0", "2.0")) throw new System.NotSupportedException("TestAttr3 is not supported in this version");
			_testAttr3 = value;
			SendRequest(new MediaEngine.Model.TestingMethods.SetTestAttr3 {TestAttr3=value}, onSuccess, onError);
		}
		
		public void TestMethod1(
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			// Method-level guards throw whatever arguments are given, since these calls take none.
			if (!CheckVersion("3.0", null)) throw new System.NotSupportedException("TestMethod1 is not supported in this version");
			var testMethod1 = new MediaEngine.Model.TestingMethods.TestMethod1();
			SendRequest(testMethod1, onSuccess, onError);
		}
		public void TestMethod2(
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			if (!CheckVersion(null, "3.0")) throw new System.NotSupportedException("TestMethod2 is not supported in this version");
			var testMethod2 = new MediaEngine.Model.TestingMethods.TestMethod2();
			SendRequest(testMethod2, onSuccess, onError);
		}
		public void TestMethod3(
			MediaEngine.RMEP.SuccessHandler onSuccess=null,
			MediaEngine.RMEP.ErrorHandler onError=null) {
			if (!CheckVersion("2.0", "3.0")) throw new System.NotSupportedException("TestMethod3 is not supported in this version");
			var testMethod3 = new MediaEngine.Model.TestingMethods.TestMethod3();
			SendRequest(testMethod3, onSuccess, onError);
		}
			
		public void TestParams1(
			string param1,
			int? param2 = null,
				MediaEngine.RMEP.SuccessHandler onSuccess=null,
				MediaEngine.RMEP.ErrorHandler onError=null) {
			// The check matters only when param2 is supplied: TestParams1("x") is sent even when
			// CheckVersion("1.0", "2.0") returns false, and param1 is never checked.
			if (!CheckVersion("1.0", "2.0") && (param2 != null)) throw new System.NotSupportedException("param2 is not supported in this version");
			var testParams1 = new MediaEngine.Model.TestingMethods.TestParams1();
			testParams1.param1 = param1;
			testParams1.param2 = param2;
			SendRequest(testParams1, onSuccess, onError);
		}
		public void TestParams2(
			string param1 = null,
			int? param2 = null,
				MediaEngine.RMEP.SuccessHandler onSuccess=null,
				MediaEngine.RMEP.ErrorHandler onError=null) {
			// The two parameters are checked separately against different version pairs, so either
			// may throw on its own; with both null, neither check can stop the call.
			if (!CheckVersion(null, "3.0") && (param1 != null)) throw new System.NotSupportedException("param1 is not supported in this version");
			if (!CheckVersion("1.0", null) && (param2 != null)) throw new System.NotSupportedException("param2 is not supported in this version");
			var testParams2 = new MediaEngine.Model.TestingMethods.TestParams2();
			testParams2.param1 = param1;
			testParams2.param2 = param2;
			SendRequest(testParams2, onSuccess, onError);
		}
		public void TestParams3(
			string param1,
			int? param2 = null,
				MediaEngine.RMEP.SuccessHandler onSuccess=null,
				MediaEngine.RMEP.ErrorHandler onError=null) {
			// Same pattern as TestParams1 with a wider version pair: a null param2 always gets
			// through.
			if (!CheckVersion("1.0", "3.0") && (param2 != null)) throw new System.NotSupportedException("param2 is not supported in this version");
			var testParams3 = new MediaEngine.Model.TestingMethods.TestParams3();
			testParams3.param1 = param1;
			testParams3.param2 = param2;
			SendRequest(testParams3, onSuccess, onError);
		}
	}

}
