/*
 * Gives shuffled copies of arrays. Shuffle copies the input and runs a Fisher–Yates pass on that
 * copy with a new System.Random, so the argument stays unchanged. Shuffle2D flattens the grid row
 * by row, shuffles the result through Shuffle, and writes it back.
 */
using UnityEngine;

public class ArrayUtil {
	public ArrayUtil() {
	}

	public static T[] Shuffle<T>( T[] array ) {
		int n = array.Length;
		T[] outerArray = new T[n];

		System.Array.Copy( array, outerArray, n );

		System.Random r = new System.Random();
		while (1 < n) {
			n--;
			// k is drawn from 0..n inclusive, so an element can stay in place; for lengths 0 and 1
			// the loop never runs.
			int k = r.Next(n+1);
			T temp = outerArray[k];
			outerArray[k] = outerArray[n];
			outerArray[n] = temp;
		}
		return outerArray;
	}

	public static T[,] Shuffle2D<T>( T[,] array2D ) {
		T[] array = new T[array2D.Length];
		int rows = array2D.GetLength(0);
		int cols = array2D.GetLength(1);
		int count = 0;
		for ( int i=0; i<rows; i++ ) {
			for ( int j=0; j<cols; j++ ) {
				array[count] = array2D[i,j];
				count ++;
			}
		}
		array = Shuffle (array);
		count = 0;
		for ( int i=0; i<rows; i++ ) {
			for ( int j=0; j<cols; j++ ) {
				// Unlike Shuffle, this writes into the caller's array, so the argument itself ends
				// up reordered.
				array2D[i,j] = array[count];
				count ++;
			}
		}
		return array2D;
	}
}
