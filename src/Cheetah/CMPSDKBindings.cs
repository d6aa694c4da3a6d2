/*
 * Static wrappers that call Android Java code through Unity's JNI bridge; pause, resume and stop
 * each fetch a report manager through getInstance and call one method on it, while CMPReportData
 * creates its Java object on first use and caches it. The constructor, init and debug methods have
 * empty bodies.
 */
using UnityEngine;

namespace Cheetah
{
	public class CMPSDKBindings {
		public CMPSDKBindings() {
		}
		public static void CMPSetEnableDebug(bool value) {
		}
		public static void CMPInitCMPlaySDK() {
		}
		public static void CMPOnGamePause() {
			using( AndroidJavaClass jb = new AndroidJavaClass( "com.cmplay.kinfoc.report.KInfocReportManager" ) ) {
				// This local shadows the static field, so these calls never touch the cached
				// report object.
				AndroidJavaObject m_AndroidObject = jb.CallStatic<AndroidJavaObject>( "getInstance" );
				m_AndroidObject.Call ("onGamePause");
			}
			
		}
		public static void CMPOnGameResume() {
			using( AndroidJavaClass jb = new AndroidJavaClass( "com.cmplay.kinfoc.report.KInfocReportManager" ) ) {
				AndroidJavaObject m_AndroidObject = jb.CallStatic<AndroidJavaObject>( "getInstance" );
				m_AndroidObject.Call ("onGameResume");
			}
		}
		
		public static void CMPOnGameStop() {
			using( AndroidJavaClass jb = new AndroidJavaClass( "com.cmplay.kinfoc.report.KInfocReportManager" ) ) {
				AndroidJavaObject m_AndroidObject = jb.CallStatic<AndroidJavaObject>( "getInstance" );
				m_AndroidObject.Call ("onGameExit");
			}
		}
		
		private static AndroidJavaObject m_AndroidObject = null;
		
		private static void InitCMP()
		{
			if(m_AndroidObject == null)
			{
				m_AndroidObject = new AndroidJavaObject("com.cmplay.internalpush.CMPReportUtils");
			}
		}
		
		public  static void  CMPReportData( string tableName , string data )
		{
			InitCMP();
			// CallStatic invokes reportData as a static Java method, so the cached instance only
			// supplies its class.
			m_AndroidObject.CallStatic("reportData" , tableName ,data);
		}
	}
}
