/*
 * Runs a wave through a row of fire traps. StartBurn stops any running wave, relights all traps
 * and starts BurnCoroutine. BurnCoroutine walks the array forward or backward, switches traps off
 * one at a time, and relights everything at the end. lc_firewave_puzzle_lever calls StartBurn with
 * its own direction.
 */
using UnityEngine;
using System.Collections;
public class lc_fire_waves_puzzle : MonoBehaviour {
        
        public TrapController[] traps;
        public const  float time = 1.5f;
        public const  int maxPuzzleReturnCount = 3;
        private int m_actualReturnCount = 0;
        private bool forward = true;
        public lc_fire_waves_puzzle(){}
        public void Start(){
            this.EnableAllTraps();
        }
        public void StartBurn(bool forward){
    // Stopping the previous coroutine first means a second lever pull restarts the wave rather
    // than running two at once.
    base.StopAllCoroutines();
    this.EnableAllTraps();
    this.m_actualReturnCount = 0;
    base.StartCoroutine(this.BurnCoroutine(forward));
}
        /// <summary>
        /// Each trap takes 3 seconds, so four traps take 12. EnableAllTrapsWithoutIndex skips the
        /// trap just switched off, so earlier traps stay off too. With four traps, after index 1
        /// both 0 and 1 are off until EnableAllTraps relights them; an empty array skips both
        /// loops.
        /// </summary>
        IEnumerator BurnCoroutine(bool _forward){
            if (_forward){
                int i = 0;
                while (i < this.traps.Length) {
                    this.DisableTrapAtIndex(i);
                    yield return new WaitForSeconds(1.5f);
                    this.EnableAllTrapsWithoutIndex(i);
                    yield return new WaitForSeconds(1.5f);
                    i += 1;
                }
            }
            else {
                // Starts at the last index; with no traps this is -1 and the loop never runs.
                int i = this.traps.Length - 1;
                while (i > -1) {
                    this.DisableTrapAtIndex(i);
                    yield return new WaitForSeconds(1.5f);
                    this.EnableAllTrapsWithoutIndex(i);
                    yield return new WaitForSeconds(1.5f);
                    i -= 1;
                }
            }
            this.EnableAllTraps();
        }
        private void EnableAllTraps(){
    for (int i = 0; i < this.traps.Length; i++)
    {
	    this.traps[i].TrapSetActive(true);
    }
}
        private void EnableAllTrapsWithoutIndex(int without){
    for (int i = 0; i < this.traps.Length; i++)
    {
	    if (i != without)
	    {
	        this.traps[i].TrapSetActive(true);
	    }
    }
}
        /// <summary>
        /// Only the trap at index is switched off; an index outside the array switches none.
        /// </summary>
        private void DisableTrapAtIndex(int index){
    for (int i = 0; i < this.traps.Length; i++)
    {
	    if (i == index)
	    {
	        this.traps[i].TrapSetActive(false);
	    }
    }
}
}
