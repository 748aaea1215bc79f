insert into AA_RequirementClass (id, crclasscode, bSystem) values ('1', '01', 1), ('2', '02', 1), ('3', '03', 0), ('4', '04', 0);
