using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Threading;

#pragma warning disable 219

////////////////////////////////////////////////////////////////////////////////

public class AddStress : MonoBehaviour {

	/// <summary>
	/// Setting this true in the inspector starts the coroutine load on the next Update; it turns
	/// itself off once m_workTimeSec has passed.
	/// </summary>
	[HideInInspector] public bool m_addStressOnCoroutine;
	[HideInInspector] public bool m_addStressOnSubThread;
	/// <summary>
	/// Seconds from start until the load stops itself, measured against DateTime.Now, not game
	/// time.
	/// </summary>
	[HideInInspector] public int m_workTimeSec = 30;
	/// <summary>
	/// Number of calc() calls per frame on the coroutine, and per loop on each thread.
	/// </summary>
	[HideInInspector] public int m_threadCalcCnt = 100;
	[HideInInspector] public int m_createThreadCnt = 2;

	private DateTime m_autoStopDate = DateTime.Now;
	private List<Thread> m_threads = new List<Thread>();
	private List<System.Object> m_syncs = new List<System.Object>();

	public int m_counter;
	public List<int> m_cnts = new List<int>();
	private float m_deltaTime = 0.2f;
	private bool m_addingStressOnCoroutine = false;
	private bool m_addingStressOnSubThread = false;

	////////////////////////////////////////////////////////////

	private void Update() {

		// Cached each frame so calc() on worker threads reads a value instead of calling
		// Time.deltaTime off the main thread.
		m_deltaTime = Time.deltaTime;

		if( m_addStressOnCoroutine && !m_addingStressOnCoroutine ) {

			SetAutoStopDate();
			calc();

			// Started by name so the StopCoroutine calls with the same string can stop it.
			StartCoroutine( "AddStressCPU" );
		}

		// Clearing m_addStressOnCoroutine, by hand or through CheckAutoStop, stops the coroutine
		// here on the next frame.
		if( !m_addStressOnCoroutine && m_addingStressOnCoroutine ) {

			m_addingStressOnCoroutine = false;

			StopCoroutine( "AddStressCPU" );
		}

		if( m_addStressOnSubThread && !m_addingStressOnSubThread ) {

			SetAutoStopDate();

			// Workers of a run that stopped by itself may still be ending: wait for them first.
			StopAllThread();
			m_addingStressOnSubThread = true;
			StartOnSubThreads( m_createThreadCnt );
		}

		if( !m_addStressOnSubThread && m_addingStressOnSubThread ) {

			m_addingStressOnSubThread = false;
			StopAllThread();
		}
	}

	////////////////////////////////////////////////////////////

	private IEnumerator AddStressCPU() {

		double Fw = 0.00567;			          //風荷重(N) ※設定を変更してもOK
		double m = 0.000000422;             //飛行管理してるキャラの重量(kg) ※設定を変更してもOK
		double g = 0.0000000021 * Time.deltaTime; //重力加速度 ※設定を変更してもOK
		double Fd = 0.00034;			          //抗力(N) ※設定を変更してもOK
		double Cd = 0.003;				          //抗力係数 ※設定を変更してもOK
		double Fl = 0.000005;				      //揚力(N) ※設定を変更してもOK
		double alfa = 0.0092 * Time.deltaTime;   //迎角 ※設定を変更してもOK
		int U = 6;											  //流速 ※設定を変更してもOK
		double A = 0.0034;							  //翼面積 ※設定を変更してもOK
		double N = 0.0000056 * Time.deltaTime;       //回転数 ※設定を変更してもOK
		int pie = 2;                                        //円周率 ※設定を変更してもOK
		int d = 4;											  //翼のプロペラ直径 ※設定を変更してもOK

		// Set only once the coroutine runs, so Update sees it as running from the next frame on.
		m_addingStressOnCoroutine = true;

		while( true ) {

			m_deltaTime = Time.deltaTime;

			for( int i = 0; i < m_threadCalcCnt; ++i ) {
				calc();
			}

			CheckAutoStop( 0, false );

			m_counter++;
			// One batch of m_threadCalcCnt calls per frame; m_counter counts the frames loaded.
			yield return null;
		}
	}

	////////////////////////////////////////////////////////////

	private void calc() {

		//摩擦力を求める処理
		double Fw = 0.00567;			 //風荷重(N) ※設定を変更してもOK
		double m = 0.000000422;            //飛行管理してるキャラの重量(kg) ※設定を変更してもOK
		double g = 0.0000000021 * m_deltaTime; //重力加速度 ※設定を変更してもOK

		// The results of calc() are never read, so its only effect is the CPU time it takes.
		Fw = m * g;

		//抗力を求める処理
		double Fd = 0.00034;		//抗力(N) ※設定を変更してもOK
		double Cd = 0.003;			//抗力係数 ※設定を変更してもOK
		double Fl = 0.000005;				//揚力(N) ※設定を変更してもOK
		double alfa = 0.0092 * m_deltaTime;  //迎角 ※設定を変更してもOK
		int U = 6;										//流速 ※設定を変更してもOK
		double A = 0.0034;						//翼面積 ※設定を変更してもOK

		// ^ is integer XOR here, so U^2 is 4 and d^3 is 7.
		Fd = 0 * Cd * alfa * (U^2) * A * m_deltaTime; //抗力を求める計算式

		//揚力を求める処理
		double N = 0.0000056 * m_deltaTime;	//回転数 ※設定を変更してもOK
		int pie = 2;									//円周率 ※設定を変更してもOK
		int d = 4;										//翼のプロペラ直径 ※設定を変更してもOK

		Fl = 0 * (pie^2) * alfa * (d^3) * U * N * m_deltaTime;		//揚力を求める計算式

		//総合力を求める処理
		double Ft = 3.402823 * 10E+38 * Math.Tan(m_deltaTime) * Math.Cos(m_deltaTime) - 3.402823 * 10E+37 * Math.Sin(m_deltaTime) * m_deltaTime;
	}

	////////////////////////////////////////////////////////////

	private void StartOnSubThreads( int createThreadCnt = 1 ) {

		// The three lists are rebuilt together so each thread index matches its counter and its
		// lock object.
		m_threads.Clear();
		m_cnts.Clear();
		m_syncs.Clear();

		for( int i = 0; i < createThreadCnt; ++i ) {

			m_cnts.Add(0);
			m_syncs.Add( new System.Object() );
			m_threads.Add( new Thread( new ThreadStart( ThreadWork ) ) );
		}

		int cnt = 0;
		foreach( Thread thread in m_threads ) {

			// The name carries the thread's index, which ThreadWork reads back with int.Parse.
			thread.Name = cnt.ToString();
			thread.Start();

			cnt++;
		}
	}

	////////////////////////////////////////////////////////////

	private void StopAllThread() {

		// Each worker ends only itself, once it sees the cleared flag: aborting a thread that is
		// ending itself crashes or hangs the Mono runtime. The main thread clears the flag and
		// waits for the workers to end.
		if( m_threads.Contains( Thread.CurrentThread ) ) {
			Thread.CurrentThread.Abort();
		}

		m_addingStressOnSubThread = false;
		foreach( Thread thread in m_threads ) {

			if( thread != null ) {
				thread.Join();
			}
		}
	}

	////////////////////////////////////////////////////////////

	private void SetAutoStopDate() {

		m_autoStopDate = DateTime.Now;
		m_autoStopDate = m_autoStopDate.AddSeconds( m_workTimeSec );
	}

	////////////////////////////////////////////////////////////

	private void ThreadWork() {

		string threadName = Thread.CurrentThread.Name;
		int index = int.Parse( threadName );

		while( true ) {

			CheckAutoStop( index );

			// Sleep(0) gives up the rest of the time slice so other threads of equal priority can
			// run.
			Thread.Sleep( 0 );

			lock( m_syncs[ index ] ) {
				m_cnts[index]++;
			}

			for( int i = 0; i < m_threadCalcCnt; ++i ) {
				calc();
			}

			// Once the flag is cleared elsewhere, the thread ends itself.
			if( !isAddStress( index ) ) {
				StopAllThread();
			}
		}
	}

	////////////////////////////////////////////////////////////

	private bool isAddStress( int index ) {

		lock( m_syncs[ index ] ) {

			return m_addingStressOnSubThread;
		}
	}

	////////////////////////////////////////////////////////////

	private void CheckAutoStop( int index, bool isSubThread = true ) {

		// The coroutine path only clears its flag; Update then stops the coroutine.
		if( !isSubThread ) {

			if( !m_addStressOnCoroutine ) {
				return;
			}

			if( DateTime.Now < m_autoStopDate ) {
				return;
			}

			m_addStressOnCoroutine = false;

			return;
		}

		if( !isAddStress( index ) ) {
			return;
		}

		if( DateTime.Now < m_autoStopDate ) {
			return;
		}

		if( isSubThread ) {

			// Clears both flags so Update does not start the threads again.
			lock( m_syncs[ index ] ) {

				m_addingStressOnSubThread = false;
				m_addStressOnSubThread = false;
			}
		}

		StopAllThread();
	}

	////////////////////////////////////////////////////////////

	private void OnApplicationQuit() {

		StopAllThread();

		m_addingStressOnCoroutine = false;

		StopCoroutine( "AddStressCPU" );
	}
}
