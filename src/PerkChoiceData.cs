/*
 * Plain data object carrying the personal charm picked from a perk-selection choice.
 */
using yaga.code.game.scriptableobjects;

public class PerkChoiceData {
    public PersonalCharmDefinition Choice;
} 
