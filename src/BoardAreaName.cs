/// <summary>
/// One value for each scoring area of a dartboard, four per number in the order two singles,
/// double, triple, so number n starts at (n-1)*4: SingleOne_1 is 0, SingleTwenty_1 is 76 and
/// TripleTwenty is 79. Single_Bull 80, Double_Bull 81, Out 82 and Miss 83 close the list, giving 84
/// members. Inserting or reordering a member shifts every later value, so any code that stores or
/// computes these numbers must change with it.
/// </summary>
public enum BoardAreaName
{
	//1
	SingleOne_1=0,
	SingleOne_2,
	DoubleOne,
	TripleOne,
	//2
	SingleTwo_1,
	SingleTwo_2,
	DoubleTwo,
	TripleTwo,
	//3
	SingleThree_1,
	SingleThree_2,
	DoubleThree,
	TripleThree,
	//4
	SingleFour_1,
	SingleFour_2,
	DoubleFour,
	TripleFour,
	//5
	SingleFive_1,
	SingleFive_2,
	DoubleFive,
	TripleFive,
	//6
	SingleSix_1,
	SingleSix_2,
	DoubleSix,
	TripleSix,
	//7
	SingleSeven_1,
	SingleSeven_2,
	DoubleSeven,
	TripleSeven,
	//8
	SingleEight_1,
	SingleEight_2,
	DoubleEight,
	TripleEight,
	//9
	SingleNine_1,
	SingleNine_2,
	DoubleNine,
	TripleNine,
	//10
	SingleTen_1,
	SingleTen_2,
	DoubleTen,
	TripleTen,
	//11
	SingleEleven_1,
	SingleEleven_2,
	DoubleEleven,
	TripleEleven,
	//12
	SingleTwelve_1,
	SingleTwelve_2,
	DoubleTwelve,
	TripleTwelve,
	//13
	SingleThirteen_1,
	SingleThirteen_2,
	DoubleThirteen,
	TripleThirteen,
	//14
	SingleFourteen_1,
	SingleFourteen_2,
	DoubleFourteen,
	TripleFourteen,
	//15
	SingleFifteen_1,
	SingleFifteen_2,
	DoubleFifteen,
	TripleFifteen,
	//16
	SingleSixteen_1,
	SingleSixteen_2,
	DoubleSixteen,
	TripleSixteen,
	//17
	SingleSeventeen_1,
	SingleSeventeen_2,
	DoubleSeventeen,
	TripleSeventeen,
	//18
	SingleEighteen_1,
	SingleEighteen_2,
	DoubleEighteen,
	TripleEighteen,
	//19
	SingleNineteen_1,
	SingleNineteen_2,
	DoubleNineteen,
	TripleNineteen,
	//20
	SingleTwenty_1,
	SingleTwenty_2,
	DoubleTwenty,
	TripleTwenty,
	
	Single_Bull,
	Double_Bull,
	Out,
	Miss,
}
