/*
 * Ranking scopes numbered from 1: COUNTRY 1, GROUP 2, GLOBAL 3; default 0 has no name.
 */
using UnityEngine;

public enum RankingCategoryTag {
	COUNTRY	= 1,
	GROUP		,
	GLOBAL		,
}
