/*
 * Builds the 12 hidden targets for a turn. Each target gets a distinct board number from 1 to 20,
 * the first six get distinct animals and the next ones become penalty animals. Scores are then set
 * from the animal ids and the array is shuffled. Bull hits later turn empty slots into extra
 * penalty targets.
 */
using System.Collections.Generic;
using UnityEngine;

public class HideAndSeekTargetManager : MonoBehaviour {
	private const int MaxAnimalCount = 6;

	private HideAndSeekTarget[] mTargetArray;

	public void CreateTargetArray(int penaltyCount) {
		this.mTargetArray = new HideAndSeekTarget[12];

		for (int i = 0; i < this.mTargetArray.Length; i++) {
			var target = new HideAndSeekTarget();
			this.mTargetArray[i] = target;
		}

		this.SetTargetNumbers();
		this.SetAnimals();
		// Penalty animals come from a fresh id list, so one may share an id with a normal animal,
		// but penalty animals never repeat each other.
		this.SetPenaltyAnimals(penaltyCount);
		this.SetScores();
		this.mTargetArray =
			ArrayUtil.Shuffle(
				this.mTargetArray
			);

		// Index is set after the shuffle, so it equals the final position that the UI uses to pick
		// the window.
		for (int i = 0; i < this.mTargetArray.Length; i++) {
			var target = this.mTargetArray[i];
			target.Index = i;
		}
	}

	public HideAndSeekTarget[] GetTargetArray() {
		return this.mTargetArray;
	}

	public void RoundReverse(HideAndSeekTarget[] targetArray) {
		for (int i = 0; i < targetArray.Length; i++) {
			this.mTargetArray[i] = targetArray[i].Clone();
		}
	}

	/// <summary>
	/// Probes random slots until it finds one with AnimalId 0, so at least one empty target must
	/// remain or the loop never ends.
	/// </summary>
	public void AddPenaltyTarget() {
		while (true) {
			var randomIndex =
				Random.Range(0, this.mTargetArray.Length);
			var target = this.mTargetArray[randomIndex];
			if (target.AnimalId != 0) continue;
			target.AnimalId =
				this.SearchAnimalIdNotExistPenalty();
			target.IsPenalty = true;
			// Rerun so the new penalty animal gets a score.
			this.SetScores();
			break;
		}
	}

	/// <summary>
	/// Picks at random among ids 1 to 9 that no penalty target uses yet.
	/// </summary>
	private int SearchAnimalIdNotExistPenalty() {
		var animalIdList = this.CreateAnimalIdList();
		foreach (var target in this.mTargetArray) {
			if (!target.IsPenalty) continue;
			var animalId = target.AnimalId;
			if (animalId == 0) continue;
			animalIdList.Remove(animalId);
		}

		var randomIndex = Random.Range(0, animalIdList.Count);
		return animalIdList[randomIndex];
	}

	public HideAndSeekTarget FindTargetByTargetNumber(int targetNumber) {
		foreach (var target in this.mTargetArray) {
			if (target.TargetNumber == targetNumber) return target;
		}

		// A number not placed this turn, such as -1, gives null.
		return null;
	}

	private void SetTargetNumbers() {
		var targetNumberList =
			this.CreateTargetNumberList();
		foreach (var target in this.mTargetArray) {
			var index = Random.Range(0, targetNumberList.Count);
			var targetNumber = targetNumberList[index];
			target.TargetNumber = targetNumber;
			targetNumberList.RemoveAt(index);
		}
	}

	private List<int> CreateTargetNumberList() {
        var list = new List<int>();
        for (int i = 1; i <= 20; i++) {
            list.Add(i);
        }
        return list;
	}
	private void SetAnimals() {
		var animalIdList = this.CreateAnimalIdList();

		for (int i = 0; i < 6; i++) {
			var index = Random.Range(0, animalIdList.Count);
			var animalId = animalIdList[index];
			var target = this.mTargetArray[i];
			target.AnimalId = animalId;
			animalIdList.RemoveAt(index);
		}
	}

	/// <summary>
	/// Scores go up by 20 per id: id 1 gives 10, id 4 gives 70, id 9 gives 170. Any other id leaves
	/// Score as it was.
	/// </summary>
	private void SetScores() {
		foreach (var target in this.mTargetArray) {
			switch (target.AnimalId) {
				case 1:
					target.Score = 10;
					break;
				case 2:
					target.Score = 30;
					break;
				case 3:
					target.Score = 50;
					break;
				case 4:
					target.Score = 70;
					break;
				case 5:
					target.Score = 90;
					break;
				case 6:
					target.Score = 110;
					break;
				case 7:
					target.Score = 130;
					break;
				case 8:
					target.Score = 150;
					break;
				case 9:
					target.Score = 170;
					break;
			}
		}

	}

	private void SetPenaltyAnimals(int penaltyCount) {
		var animalIdList = this.CreateAnimalIdList();
		// Fills indexes 6 to 6 + penaltyCount - 1, so penaltyCount must be at most 6 to stay
		// within the 12 targets.
		var limit = MaxAnimalCount + penaltyCount;
		for (int i = MaxAnimalCount; i < limit; i++) {
			var index = Random.Range(0, animalIdList.Count);
			var animalId = animalIdList[index];
			var target = this.mTargetArray[i];
			target.AnimalId = animalId;
			target.IsPenalty = true;
			animalIdList.RemoveAt(index);
		}
	}

	private List<int> CreateAnimalIdList() {
		var list = new List<int>();
		for (int i = 1; i <= 9; i++) {
			list.Add(i);
		}
		return list;
	}
}
