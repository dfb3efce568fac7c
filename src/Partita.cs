/*
 * Holds one match between two users: ids, a status string and two 10×10 boards of one-character
 * cells. The constructor builds both boards from the match message, and fromMe chooses which half
 * belongs to the local player. WinGame compares idEnemy with user_from.
 */
using System;
using UnityEngine;

public class Partita{

	public string user_to;
	public string user_from;
    public string nomeNemico;
	private string[,] myMatrix;
	private string[,] matrixEnemy; 
    private string idGame;
    private string idEnemy;
    private string status;
    private string msgForServer;
    private bool errore;
     public Partita(string nomeNemico,string idGame,string idEnemy,string status,string msgForServer,string user_from,string user_to,bool fromMe)
     {
         this.idGame = idGame;
         this.idEnemy = idEnemy;
         this.nomeNemico = nomeNemico;
         this.status = status;
         this.msgForServer = msgForServer;
		 this.user_to = user_to;
		 this.user_from = user_from;
         this.errore = false;

         myMatrix=new string[10,10];
         matrixEnemy=new string[10,10];

         // The message is split on '-', and character i * 10 + j of each half fills cell [i, j].
         string[] pezzi = msgForServer.Split('-');//0_Mine 1_Enemy
         int iteratore = 0;
         for (int i = 0; i < 10; ++i)
             for (int j = 0; j < 10; ++j)
             {
                 // If either half is shorter than 100 characters, errore is set. The break only
                 // leaves the inner loop, so every later row stops at once, and the remaining
                 // cells stay null.
                 if (iteratore >= pezzi[0].Length || iteratore >= pezzi[1].Length)
                 {
                     errore = true;
                     break;
                 }

                 // With fromMe false, the second half becomes the local board. Cell [2, 3] then
                 // takes pezzi[1][23].
                 if (!fromMe)
                 {
                     myMatrix[i, j] = pezzi[1][iteratore].ToString();
                     matrixEnemy[i, j] = pezzi[0][iteratore].ToString();
                 }
                 else
                 {
                     myMatrix[i, j] = pezzi[0][iteratore].ToString();
                     matrixEnemy[i, j] = pezzi[1][iteratore].ToString();
                 }

                 iteratore++;
             }
        
     }


     public string[,] GetMyMatrix()
     {
         return myMatrix;
     }

     public string[,] GetMatrixEnemy()
     {
         return matrixEnemy;
     }

     public void SetMyMatrix(string[,] myMatrix)
     {
         this.myMatrix = myMatrix;
     }

     public void SetMatrixEnemies(string[,] matrixEnemy)
     {
         this.matrixEnemy = matrixEnemy;
     }

     public string GetIdGame(){
         return idGame;
     }

     public string GetIdEnemy()
     {
         return idEnemy;
     }
     public string GetStatus()
     {
         return status;
     }
     public bool Errore()
     {
         return errore;
     }
     public string GetMsgForServer()
     {
         return msgForServer;
     }
     public void SetStatus(string status)
     {
         this.status = status;
     }

     public override string ToString()
     {
         return nomeNemico;
     }

     /// <summary>
     /// Returns true whenever idEnemy differs from user_from.
     /// </summary>
     public bool WinGame(){
         return idEnemy!=user_from;
     }
}
