/*
 * Holds a friend id and player name, both fixed at construction; ToString returns the name.
 */
using UnityEngine;

public class Amico {
	string idFriend;
	string namePlayer;
	public Amico(string idFriend, string namePlayer) {
		this.idFriend = idFriend;
		this.namePlayer = namePlayer;
	}

	public string GetId(){
		return idFriend;
	}

	public string GetName(){
		return namePlayer;
	}

	public override string ToString(){
		return namePlayer;
	}
}
