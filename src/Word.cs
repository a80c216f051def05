using System.Collections.Generic;

/// <summary>
/// Classe per la gestione delle parole e del suo dizionario
/// </summary>
public class Word
{
	public string key; // Chiave di ricerca della parola
	public List<string> synonyms; //Sinonimi rilevanti della parola
	public string description; //Descrizione della parola

	//Costruttore della parola
	public Word(string k, string d){
		key = k;
		description = d;
		// Synonyms start empty, and addSynonym accepts duplicates and null as given.
		synonyms = new List<string> ();
	}

	public void addSynonym(string value){
		synonyms.Add (value);
	}
}
